using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The board: builds the views of the level's tiles, and after each move puts every view on its
/// tile's cell. A tile gone from the board (out of it, on a goal, broken or collected) leaves it.
/// </summary>
public class MapView : MonoBehaviour
{
    [Inject] public GameplayModel gameplayModel { get; set; }
    [Inject] public TileViewFactory tileViewFactory { get; set; }
    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public MoveCompletedSignal moveCompletedSignal { get; set; }
    [Inject] public PlayerMovementInputSignal playerMovementInputSignal { get; set; }

    private Dictionary<int, TileAnimator> tiles = new Dictionary<int, TileAnimator>();

    void Start()
    {
        int packID = gameplayInfo.mode == GameplayMode.Story ? gameplayInfo.storyLvlIDs.first : ProgressionController.ENDLESS_PACK;
        tiles = tileViewFactory.CreateTilesFromMapModel(gameplayModel.MapModel, packID, transform);
        moveCompletedSignal.AddListener(OnMoveCompleted);
    }

    void OnDestroy()
    {
        moveCompletedSignal?.RemoveListener(OnMoveCompleted);
    }

    public TileAnimator GetTileByID(int id)
    {
        return tiles[id];
    }

    /// <summary>
    /// A swipe on a fox's view.
    /// </summary>
    public void Swipe(int tileID, Point2D direction)
    {
        playerMovementInputSignal.Dispatch(tileID, direction);
    }

    void OnMoveCompleted(List<TileMovementData> movements)
    {
        var map = gameplayModel.MapModel;
        var positions = new Dictionary<int, Point2D>();
        for (int x = 0; x < map.Size.x; x++)
        {
            for (int y = 0; y < map.Size.y; y++)
            {
                var layers = map.GetTileLayers(x, y);
                foreach (var tile in layers.ToArray().Where(t => t != null))
                    positions[tile.ID] = tile.position;
                if (layers.starLayer != null)
                    positions[layers.starLayer.ID] = layers.starLayer.position;
            }
        }
        foreach (var id in movements.Where(m => m.targetID == -1).Select(m => m.origininID))
            positions.Remove(id);

        foreach (var tile in tiles.ToList())
        {
            if (positions.TryGetValue(tile.Key, out var position))
                tile.Value.transform.localPosition = GameplayUtils.GetTilePosition(position);
            else
            {
                Destroy(tile.Value.gameObject);
                tiles.Remove(tile.Key);
            }
        }
    }
}

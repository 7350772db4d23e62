using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The board: builds the views of the level's tiles, and after each move plays the tiles' sounds and
/// puts every view on its tile's cell. A tile gone from the board (out of it, on a goal, broken or
/// collected) leaves it.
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
        var goals = new HashSet<int>();
        for (int x = 0; x < map.Size.x; x++)
        {
            for (int y = 0; y < map.Size.y; y++)
            {
                var layers = map.GetTileLayers(x, y);
                foreach (var tile in layers.ToArray().Where(t => t != null))
                {
                    positions[tile.ID] = tile.position;
                    if (tile.Type == TileType.Objective)
                        goals.Add(tile.ID);
                }
                if (layers.starLayer != null)
                    positions[layers.starLayer.ID] = layers.starLayer.position;
            }
        }
        foreach (var id in movements.Where(m => m.targetID == -1).Select(m => m.origininID))
            positions.Remove(id);
        PlaySounds(movements, goals);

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

    /// <summary>
    /// The tiles' sounds of a move: the mover sets off, each step hits its target (or leaves the
    /// board, or hides in a goal), and each mover still on the board hits where it stops.
    /// </summary>
    void PlaySounds(List<TileMovementData> movements, HashSet<int> goals)
    {
        if (movements.Count == 0)
            return;
        Sfx<PlayerSFXController>(movements[0].origininID)?.PlayMove();
        var gone = new HashSet<int>();
        foreach (var step in movements)
        {
            if (step.targetID == -1)
            {
                Sfx<MovableSFXController>(step.origininID)?.PlayOutOfMap();
                gone.Add(step.origininID);
            }
            else if (goals.Contains(step.targetID))
            {
                Sfx<PlayerSFXController>(step.origininID)?.PlayHide();
                gone.Add(step.origininID);
            }
            else
                Sfx<TileSFXController>(step.targetID)?.PlayHit();
        }
        foreach (var mover in movements.Select(m => m.origininID).Distinct().Except(gone))
            Sfx<TileSFXController>(mover)?.PlayHit();
    }

    T Sfx<T>(int tileID) where T : TileSFXController
    {
        return tiles.TryGetValue(tileID, out var tile) ? tile.GetComponent<T>() : null;
    }
}

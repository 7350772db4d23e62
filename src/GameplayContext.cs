using System.Linq;
using UnityEngine;
using VELREVEL.Strange;

/// <summary>
/// Context of the Gameplay scene, the board: the model of the level being played, the move
/// handling and the hint arrow. A loss reloads the level.
/// </summary>
public class GameplayContext : BIContext
{
    public GameplayContext(MonoBehaviour view) : base(view)
    {
    }

    protected override void mapBindings()
    {
        // The level's data is copied, since LevelSerializer shifts the positions it is given.
        var level = injectionBinder.GetInstance<CurrentGameplayInfo>().levelObject;
        var model = new GameplayModel(LevelSerializer.Deserialize(level.tileData
            .Select(t => new TileData(t.tileType, t.position, t.additionalData)).ToList()));
        injectionBinder.Bind<GameplayModel>().ToValue(model);
        injectionBinder.Bind<MoveCompletedSignal>().ToSingleton();
        injectionBinder.Bind<TileViewFactory>().ToValue(((Component)contextView).GetComponentInChildren<TileViewFactory>());

        mediationBinder.BindView<HintView>().ToMediator<HintMediator>();

        commandBinder.Bind<PlayerMovementInputSignal>().To<PlayerMovementCommand>();
    }

    protected override void postBindings()
    {
        base.postBindings();

        // Scene objects the injector does not build get their members here, before their Start.
        var root = (Component)contextView;
        injectionBinder.injector.Inject(root.GetComponentInChildren<GameplaySignals>());
        injectionBinder.injector.Inject(root.GetComponentInChildren<MapView>());

        var loadGameplaySignal = injectionBinder.GetInstance<LoadGameplaySignal>();
        injectionBinder.GetInstance<GameplayModel>().OnGameplayLost += loadGameplaySignal.Dispatch;
    }
}

/*
 * Strange context for the map editor scene that binds signals, models and scene singletons
 * cross-context, so other contexts share the same instances. It also maps two signals to the
 * commands that load gameplay.
 */
using strange.extensions.injector.api;
using VELREVEL.Strange;

public class MapEditorContext : BIContext
{
    public MapEditorContext(UnityEngine.MonoBehaviour view) : base(view)
    {
    }

    protected override void mapBindings()
    {
        injectionBinder.Bind<LoadEditorGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<PlayerMovementInputSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DisableHintsAnimationSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DisableHintsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<TryShowAdSignal>().ToSingleton().CrossContext();

        injectionBinder.Bind<HintModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<CurrentGameplayInfo>().ToSingleton().CrossContext();
        injectionBinder.Bind<IPlayerSave>().To<NullPlayerSave>().CrossContext();

        // Existing scene instances are bound by value and looked up once, when the bindings are
        // mapped; FindObjectOfType gives null if no ColorConfigProvider exists.
        injectionBinder.Bind<LevelProvider>().ToValue(Singleton<LevelProvider>.GetInstance()).CrossContext();
        injectionBinder.Bind<MapGeneratorContainer>().ToValue(Singleton<MapGeneratorContainer>.GetInstance()).CrossContext();
        injectionBinder.Bind<ColorConfigProvider>().ToValue(UnityEngine.Object.FindObjectOfType<ColorConfigProvider>()).CrossContext();

        //GAMEPLAY MODELS
        injectionBinder.Bind<LevelCompletedSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ProgressionController>().ToSingleton().CrossContext();

        // [COMMANDS]
        commandBinder.Bind<LoadEditorGameplaySignal>().To<LoadEditorGameplayCommand>();
        commandBinder.Bind<LoadGameplaySignal>().To<LoadGameplayCommand>();
    }

    protected override void postBindings()
    {
        base.postBindings();

        // These singletons are not built by the injector, so their [Inject] properties are filled
        // here; EditorController.Start depends on this.
        injectionBinder.injector.Inject(Singleton<EditorController>.GetInstance());
        injectionBinder.injector.Inject(Singleton<HintRecorder>.GetInstance());
    }
}

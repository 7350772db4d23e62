/*
 * mapBindings binds models, services, scene components and signals for every context, and maps
 * each signal to its command and each window view to its mediator. postBindings then dispatches
 * InitPlayerSaveSignal to read the save, applies the save's sound flags and endless level, and
 * only after that loads the Menu scene. That order lets the menu's contexts find the shared
 * bindings and a read save already in place.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.context.impl;
using BI.Scenes;
using UnityEngine.SceneManagement;
using VELREVEL.Ads;
using VELREVEL.Audio;
using VELREVEL.Social;
using VELREVEL.Strange;

/// <summary>
/// Root context of the Main scene, the first one started. What it binds CrossContext is shared with
/// the menu, gameplay and editor contexts. Windows are instantiated at the root, so the views on
/// them register here.
/// </summary>
public class MainContext : BIContext
{
    public MainContext(MonoBehaviour view) : base(view)
    {
    }

    protected override void mapBindings()
    {
        // [MODELS AND SERVICES]
        injectionBinder.Bind<IPlayerSave>().To<PlayerSave>().ToSingleton().CrossContext();
        // Bound as the concrete class with no interface, so CloudButtonMediator injects
        // SocialService itself.
        injectionBinder.Bind<SocialService>().ToSingleton().CrossContext();
        // A single instance of each lives for the whole run, which is how the chosen level and
        // levels-screen state carry over scene loads.
        injectionBinder.Bind<CurrentGameplayInfo>().ToSingleton().CrossContext();
        injectionBinder.Bind<CurrentLevelsScreenInfo>().ToSingleton().CrossContext();
        // One shared HintModel, so the solutions LoadGameplayCommand hands it are the ones the
        // Gameplay scene's objects get.
        injectionBinder.Bind<HintModel>().ToSingleton().CrossContext();
        injectionBinder.Bind<ProgressionController>().ToSingleton().CrossContext();
        injectionBinder.Bind<CrossPromoModel>().ToSingleton().CrossContext();

        // The service wraps a list of networks, here only a LocalAdNetwork. It is initialised with
        // the Android keys before it is bound, so no mediator can inject it uninitialised.
        var adService = new MainAdService(new List<IAdService> { new LocalAdNetwork() });
        adService.Initialize(new[] { AdServicesConstants.APPODEAL_KEY_ANDROID, AdServicesConstants.ADMOB_KEY_ANDROID, AdServicesConstants.UNITY_KEY_ANDROID });
        // Bound ToValue, so every context receives this same instance rather than building its
        // own.
        injectionBinder.Bind<IAdService>().ToValue(adService).CrossContext();

        // [SCENE OBJECTS] Children of this context's view, kept across scene loads.
        injectionBinder.Bind<WindowFactory>().ToValue(Find<WindowFactory>()).CrossContext();
        injectionBinder.Bind<LevelProvider>().ToValue(Find<LevelProvider>()).CrossContext();
        injectionBinder.Bind<ColorConfigProvider>().ToValue(Find<ColorConfigProvider>()).CrossContext();
        injectionBinder.Bind<MusicManager>().ToValue(Find<MusicManager>()).CrossContext();
        injectionBinder.Bind<SoundManager>().ToValue(Find<SoundManager>()).CrossContext();
        injectionBinder.Bind<MapGeneratorContainer>().ToValue(Find<MapGeneratorContainer>()).CrossContext();

        // [SIGNALS]
        injectionBinder.Bind<OnPlayerSaveChangeSignal>().ToSingleton().CrossContext();
        // As cross-context singletons, a signal dispatched in any scene is the instance the
        // command binder below listens to.
        injectionBinder.Bind<LevelCompletedSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadStoryGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadEndlessGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadEditorGameplaySignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<LoadMenuSignal>().ToSingleton().CrossContext();
        // Bound here for every context, but its command mapping to PlayerMovementCommand lives in
        // GameplayContext.
        injectionBinder.Bind<PlayerMovementInputSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<EnableHintModeSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DisableHintsSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<DisableHintsAnimationSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<TryShowAdSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ScrollRectSnapSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<ShowCrossPromoSignal>().ToSingleton().CrossContext();
        injectionBinder.Bind<InitPlayerSaveSignal>().ToSingleton().CrossContext();

        // [COMMANDS]
        commandBinder.Bind<InitPlayerSaveSignal>().To<InitPlayerSaveCommand>();
        commandBinder.Bind<LoadMenuSignal>().To<LoadMenuCommand>();
        commandBinder.Bind<ShowCrossPromoSignal>().To<ShowCrossPromoCommand>();
        commandBinder.Bind<LoadStoryGameplaySignal>().To<LoadStoryGameplayCommand>();
        // Reloads the current level; GameplayContext also dispatches it when GameplayModel reports
        // a loss.
        commandBinder.Bind<LoadGameplaySignal>().To<LoadGameplayCommand>();
        commandBinder.Bind<LevelCompletedSignal>().To<LevelCompletedCommand>();
        commandBinder.Bind<LoadEndlessGameplaySignal>().To<LoadEndlessGameplayCommand>();
        // The signal's int is injected as EnableHintModeCommand's mode.
        commandBinder.Bind<EnableHintModeSignal>().To<EnableHintModeCommand>();
        commandBinder.Bind<TryShowAdSignal>().To<TryShowAdCommand>();

        // [WINDOW VIEWS]
        mediationBinder.BindView<TryItButton>().ToMediator<TryItButtonMediator>();
        mediationBinder.BindView<GotItButton>().ToMediator<GotItButtonMediator>();
        mediationBinder.BindView<BuyEndlessButton>().ToMediator<BuyEndlessButtonMediator>();
        mediationBinder.BindView<CrossPromoBtnView>().ToMediator<CrossPromoBtnMediator>();
        mediationBinder.BindView<LevelSolutionsView>().ToMediator<LevelSolutionsMediator>();
        mediationBinder.BindView<MenuButton>().ToMediator<MenuButtonMediator>();
        // Its mediator needs IAdService and IPlayerSave, both bound above.
        mediationBinder.BindView<BuyHintsButton>().ToMediator<BuyHintsButtonMediator>();
    }

    protected override void postBindings()
    {
        base.postBindings();

        // Dispatched after base.postBindings, when the bindings and command mappings above are in
        // place.
        injectionBinder.GetInstance<InitPlayerSaveSignal>().Dispatch();
        // The sound flags come from the save just read; SetEnabled takes them as stored.
        var save = injectionBinder.GetInstance<IPlayerSave>();
        injectionBinder.GetInstance<SoundManager>().SetEnabled(save.soundsEnabled, save.sfxEnabled, save.musicEnabled);
        // Endless goes on from the level the save holds.
        injectionBinder.GetInstance<CurrentGameplayInfo>().endlessLvlID = save.GetMaxEndlessLevelID();
        // Loaded last, in Single mode, after the save and the endless level have been applied.
        SceneController.LoadScene("Menu", LoadSceneMode.Single);
    }

    T Find<T>() where T : Component
    {
        // Searches this context view and its children. GetComponentInChildren skips inactive
        // objects and returns null when nothing matches, and that null is what gets bound.
        return ((Component)contextView).GetComponentInChildren<T>();
    }
}

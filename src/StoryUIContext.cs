/*
 * Builds the injection context for the story-mode UI. It shares the hide-menu signal across
 * contexts, pairs each view type with its mediator, and binds the story-title signal to its
 * command. Once all bindings exist, it dispatches that signal with true, which runs the command at
 * startup. The context view below creates the context in Awake and starts it in Start.
 */
using UnityEngine;
using VELREVEL.Strange;

public class StoryUIContext : BIContext
{
    public StoryUIContext(MonoBehaviour view) : base(view)
    {
    }
    
    protected override void mapBindings()
    {
        injectionBinder.Bind<HideInGameMenuSignal>().ToSingleton().CrossContext().Weak();

        mediationBinder.BindView<RestartButton>().ToMediator<RestartButtonMediator>();
        mediationBinder.BindView<MenuButton>().ToMediator<MenuButtonMediator>();
        mediationBinder.BindView<StoryLevelNumberView>().ToMediator<StoryLevelNumberMediator>();
        mediationBinder.BindView<StoryLevelTitleView>().ToMediator<StoryLevelTitleMediator>();
        mediationBinder.BindView<InGameMenuView>().ToMediator<StoryInGameMenuMediator>();
        mediationBinder.BindView<GameplaySoundBtn>().ToMediator<GameplaySoundBtnMediator>();
        mediationBinder.BindView<StoryHintButtonView>().ToMediator<StoryHintButtonMediator>();
        mediationBinder.BindView<StoryHintsButtonView>().ToMediator<StoryHintsButtonMediator>();
        
        commandBinder.Bind<ShowStoryTitleSignal>().To<ShowStoryTitleCommand>();
    }

    protected override void postBindings()
    {
        base.postBindings();
        // The dispatch happens after base.postBindings(), so the command binding made in
        // mapBindings is already in place.
        injectionBinder.GetInstance<ShowStoryTitleSignal>().Dispatch(true);
    }
}

public class StoryUIContextView : strange.extensions.context.impl.ContextView
{
    private void Awake()
    {
        // The context is created in Awake so that it exists before Start calls context.Start().
        context = new StoryUIContext(this);
    }

    private void Start()
    {
        context.Start();
    }
}

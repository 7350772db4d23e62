/*
 * Builds the injection context for the endless-mode UI. It shares the hide-menu signal across
 * contexts and pairs each UI view type with its mediator, using the endless-specific menu, hint
 * button and level number mediators. The context view below creates the context in Awake and
 * starts it in Start.
 */
using UnityEngine;
using VELREVEL.Strange;

public class EndlessUIContext : BIContext
{
    public EndlessUIContext(MonoBehaviour view) : base(view)
    {
    }
    
    protected override void mapBindings()
    {
        injectionBinder.Bind<HideInGameMenuSignal>().ToSingleton().CrossContext().Weak();

        mediationBinder.BindView<RestartButton>().ToMediator<RestartButtonMediator>();
        mediationBinder.BindView<MenuButton>().ToMediator<MenuButtonMediator>();
        mediationBinder.BindView<InGameMenuView>().ToMediator<EndlessInGameMenuMediator>();
        mediationBinder.BindView<GameplaySoundBtn>().ToMediator<GameplaySoundBtnMediator>();
        mediationBinder.BindView<EndlessHintsButtonView>().ToMediator<EndlessHintsButtonMediator>();
        mediationBinder.BindView<EndlessLevelNumberView>().ToMediator<EndlessLevelNumberMediator>();
    }

    protected override void postBindings()
    {
        base.postBindings();
    }
}

public class EndlessUIContextView : strange.extensions.context.impl.ContextView
{
    private void Awake()
    {
        // The context is created in Awake so that it already exists when Start calls
        // context.Start().
        context = new EndlessUIContext(this);
    }

    private void Start()
    {
        context.Start();
    }
}

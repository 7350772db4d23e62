/*
 * Binds HintView to HintModel. One frame after registration it subscribes to the disable signal
 * and the next-hint callback, then shows the current hint or hides the view. On removal it
 * disables the model without forcing and removes both subscriptions.
 */
using strange.extensions.mediation.impl;

public class HintMediator : Mediator
{
    [Inject] public HintView view { get; set; }
    [Inject] public CurrentGameplayInfo currentGameplayInfo { get; set; }
    [Inject] public DisableHintsAnimationSignal disableHintsSignal { get; set; }
    [Inject] public HintModel hintModel { get; set; }

    public override void OnRegister()
    {
        base.OnRegister();

        StartCoroutine(WaitAndInitialize());
    }

    System.Collections.IEnumerator WaitAndInitialize()
    {
        // Waits one frame before Initialize reads the model.
        yield return 0;

        Initialize();
    }

    void Initialize()
    {
        disableHintsSignal.AddListener(OnMoveCompleted);
        hintModel.OnNextHintReady += OnHintReady;

        if (hintModel.enabled)
        {
            view.Enable();

            // GetHint also advances the model's iterator, so this hint counts as shown.
            var hint = hintModel.GetHint();

            // Null means the hint list for the current mode is empty.
            if (hint == null)
            {
                view.Disable();
            }
            else
            {
                view.SetPositionAndDirection(hint.tileID, hint.direction);
            }
        }
        else
        {
            view.Disable();
        }
    }

    void OnHintReady(HintMoveData hint)
    {
        view.Enable();
        view.SetPositionAndDirection(hint.tileID, hint.direction);
    }

    void OnMoveCompleted()
    {
        view.Disable();
    }

    public override void OnRemove()
    {
        hintModel.Disable(false);
        hintModel.OnNextHintReady -= OnHintReady;
        disableHintsSignal.RemoveListener(OnMoveCompleted);

        base.OnRemove();
    }
}

using BI.Purchaser;

public class RemoveAdsButtonMediator : ButtonMediator<RemoveAdsButton>
{
    [Inject] public IPlayerSave playerSave { get; set; }

    [Inject] public OnPlayerSaveChangeSignal playerSaveChangeSignal { get; set; }

    protected override void OnClick()
    {
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // Disabled once ads are removed; re-evaluated on every player save change signal.
        view.interactable = !playerSave.noAds;

        playerSaveChangeSignal.AddListener(OnChange);
    }

    public void OnChange()
    {
        view.interactable = !playerSave.noAds;
    }

    public override void OnRemove()
    {
        playerSaveChangeSignal.RemoveListener(OnChange);

        base.OnRemove();
    }
}

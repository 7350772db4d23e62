/*
 * Starts the remove-ads purchase on click. It disables the button once the save records ads as
 * removed, and re-checks on every player-save change signal.
 */
using BI.Purchaser;

public class RemoveAdsButtonMediator : ButtonMediator<RemoveAdsButton>
{
    [Inject] public IPlayerSave playerSave { get; set; }

    [Inject] public OnPlayerSaveChangeSignal playerSaveChangeSignal { get; set; }

    public const string PRODUCT_ID = "remove_ads";

    protected override void OnClick()
    {
        Purchaser.Buy(PRODUCT_ID, OnPurchase);
    }

    /// <summary>
    /// A paid answer removes the ads; the save's change reaches OnChange.
    /// </summary>
    void OnPurchase(bool paid, string receipt)
    {
        if (paid)
            playerSave.noAds = true;
    }

    public override void OnRegister()
    {
        base.OnRegister();

        // Set at registration because the signal only reports later changes.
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

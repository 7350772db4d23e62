/*
 * A bundle click buys a store product and, when the answer says paid, records that bundle against
 * its receipt. A video click hooks the ad service's finish and close events before showing the
 * video. The finish handler credits one hint, and the close handler takes both hooks off again.
 */
using BI.Purchaser;
using VELREVEL.Ads;

/// <summary>
/// A finished rewarded video gives one hint; a paid bundle gives its hints once per receipt.
/// </summary>
public class BuyHintsButtonMediator : ButtonMediator<BuyHintsButton>
{
    public const string BUNDLE_PRODUCT_ID = "hints_";

    [Inject] public IAdService adService { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    protected override void OnClick()
    {
        if (view.bundleSize > 0)
        {
            // A bundleSize of 5 asks for the product "hints_5".
            Purchaser.Buy(BUNDLE_PRODUCT_ID + view.bundleSize, OnPurchase);
            return;
        }
        // The hooks go on before the video shows, so an early finish is not missed. Once the ad
        // closes, OnAdClose removes both, so a later click does not add a second pair.
        adService.OnRewardedFinish += OnRewardedFinish;
        adService.OnAdClose += OnAdClose;
        adService.ShowRewardedVideo();
    }

    void OnPurchase(bool paid, string receipt)
    {
        if (paid)
            playerSave.AddHintBundle(receipt, view.bundleSize);
    }

    void OnRewardedFinish()
    {
        // Credited under the same device ID that EnableHintModeCommand spends hints from.
        playerSave.AddHint(EnableHintModeCommand.DEVICE_ID);
    }

    void OnAdClose()
    {
        adService.OnRewardedFinish -= OnRewardedFinish;
        adService.OnAdClose -= OnAdClose;
    }
}

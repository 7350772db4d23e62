using BI.Backend;

/// <summary>
/// Shows the cross-promotion window when there is an entry whose app the player has not opened yet.
/// </summary>
public class CrossPromoModel
{
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public ShowCrossPromoSignal showCrossPromoSignal { get; set; }

    public void TryShow()
    {
        CrossPromoData data = CrossPromo<CrossPromoData>.currentData;
        if (data != null && !playerSave.GetCrossPromoClicked(data.bundleID))
            showCrossPromoSignal.Dispatch();
    }
}

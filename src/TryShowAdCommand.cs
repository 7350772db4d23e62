using strange.extensions.command.impl;
using VELREVEL.Ads;

/// <summary>
/// Shows an interstitial unless the player removed the ads; MainAdService keeps its cool-down.
/// </summary>
public class TryShowAdCommand : Command
{
    [Inject] public IAdService adService { get; set; }
    [Inject] public IPlayerSave playerSave { get; set; }

    public override void Execute()
    {
        if (!playerSave.noAds)
            adService.ShowAd();
    }
}

/*
 * Opens a cross-promo window with the current cross-promo data, calling Show with 0.5.
 */
using strange.extensions.command.impl;

public class ShowCrossPromoCommand : Command
{
    [Inject] public WindowFactory windowFactory { get; set; }

    public override void Execute()
    {
        windowFactory.CreateCrossPromoWindow(BI.Backend.CrossPromo<BI.Backend.CrossPromoData>.currentData).Show(0.5f);
    }
}

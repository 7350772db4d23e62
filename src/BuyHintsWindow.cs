/// <summary>
/// Offers hints for a rewarded video or in hint bundles.
/// </summary>
public class BuyHintsWindow : WTFWindow {
}

/// <summary>
/// On the buy-hints window: a hint for a rewarded video (bundleSize 0), or a bundle of hints.
/// </summary>
public class BuyHintsButton : WTFButtonView
{
    public int bundleSize;
}

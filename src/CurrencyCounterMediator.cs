/*
 * Fills the counter once, on registration. The value is ProgressionController's (solved,
 * available) pair for the view's pack, and the colour is that pack's font colour.
 */
using VELREVEL.Strange;

public class CurrencyCounterMediator : BIMediator<CurrencyCounter>
{
    [Inject] public ProgressionController progressionController { get; set; }
    [Inject] public ColorConfigProvider colorConfigProvider { get; set; }

    public override void OnRegister()
    {
        Tuple<int, int> solutions = progressionController.CountSolutions(view.packID);
        view.SetValue(solutions.first, solutions.second);
        view.SetColor(colorConfigProvider.GetConfig(view.packID).fontColor);
    }
}

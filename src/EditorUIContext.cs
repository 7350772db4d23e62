/*
 * Strange context that pairs each RestartButton view with a RestartButtonMediator; postBindings
 * adds nothing beyond the base.
 */
using VELREVEL.Strange;

public class EditorUIContext : BIContext
{
    public EditorUIContext(UnityEngine.MonoBehaviour view) : base(view)
    {

    }

    protected override void mapBindings()
    {
        mediationBinder.BindView<RestartButton>().ToMediator<RestartButtonMediator>();
    }

    protected override void postBindings()
    {
        base.postBindings();
    }
}

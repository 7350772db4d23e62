/// <summary>
/// Close-window button carrying the bundle ID its mediator promotes.
/// </summary>
public class CrossPromoBtnView : CloseWindowBtn {

	public string bundleID;
}

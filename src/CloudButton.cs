/// <summary>
/// Settings: signs in to the cloud save.
/// </summary>
public class CloudButton : WTFButtonView
{
}

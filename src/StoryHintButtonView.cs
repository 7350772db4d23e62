/// <summary>
/// Asks for the hints of the solution with this many stars.
/// </summary>
public class StoryHintButtonView : WTFButtonView
{
    public int stars;
}

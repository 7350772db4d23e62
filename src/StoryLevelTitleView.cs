/// <summary>
/// The story level's name.
/// </summary>
public class StoryLevelTitleView : TextView
{
    public string title;

    public override void SetView()
    {
        text.text = title;
        text.color = color;
    }
}

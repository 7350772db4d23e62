/// <summary>
/// The story level's number, shown one-based: pack 0, level 4 reads "1-5".
/// </summary>
public class StoryLevelNumberView : TextView
{
    public int packID;
    public int levelID;

    public override void SetView()
    {
        text.text = (packID + 1) + "-" + (levelID + 1);
        text.color = color;
    }
}

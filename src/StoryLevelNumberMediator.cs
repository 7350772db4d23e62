/*
 * Fills StoryLevelNumberView with the current story pack, level and font colour, then has it draw
 * its text.
 */
using VELREVEL.Strange;

public class StoryLevelNumberMediator : BIMediator<StoryLevelNumberView>
{
    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public ColorConfigProvider colorConfigProvider { get; set; }

    public override void OnRegister()
    {
        // storyLvlIDs holds the zero-based pack as first and level as second, and the view adds
        // one to each.
        view.packID = gameplayInfo.storyLvlIDs.first;
        view.levelID = gameplayInfo.storyLvlIDs.second;
        view.color = colorConfigProvider.GetConfig().fontColor;
        view.SetView();
    }
}

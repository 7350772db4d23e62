/*
 * Looks up the current story level's name from LevelProvider, sets it on StoryLevelTitleView with
 * the config's font colour, then has it draw.
 */
using VELREVEL.Strange;

public class StoryLevelTitleMediator : BIMediator<StoryLevelTitleView>
{
    [Inject] public CurrentGameplayInfo gameplayInfo { get; set; }
    [Inject] public LevelProvider levelProvider { get; set; }
    [Inject] public ColorConfigProvider colorConfigProvider { get; set; }

    public override void OnRegister()
    {
        // storyLvlIDs.first is the pack and second the level, the order GetStoryLevel takes them
        // in.
        view.title = levelProvider.GetStoryLevel(gameplayInfo.storyLvlIDs.first, gameplayInfo.storyLvlIDs.second).levelName;
        view.color = colorConfigProvider.GetConfig().fontColor;
        view.SetView();
    }
}

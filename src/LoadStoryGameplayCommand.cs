/// <summary>
/// Plays the story level CurrentGameplayInfo.storyLvlIDs names.
/// </summary>
public class LoadStoryGameplayCommand : LoadGameplayCommand
{
    [Inject] public LevelProvider levelProvider { get; set; }

    public override void Execute()
    {
        LoadNew(GameplayMode.Story, levelProvider.GetStoryLevel(gameplayInfo.storyLvlIDs.first, gameplayInfo.storyLvlIDs.second));
    }
}

/*
 * When the view registers, fills the solutions view for the story level named by the current
 * gameplay info.
 */
using strange.extensions.mediation.impl;

public class LevelSolutionsMediator : Mediator {

	#region Dependencies

	[Inject]
	public LevelSolutionsView view { get; set; }

    [Inject]
    public IPlayerSave playerSave { get; set; }

    [Inject]
    public CurrentGameplayInfo currentGameplayInfo { get; set; }

    [Inject]
    public LevelProvider levelProvider { get; set; }

    #endregion


    public override void OnRegister() {
        // storyLvlIDs holds the pack in first and the level in second.
        LevelObject level = levelProvider.GetStoryLevel(currentGameplayInfo.storyLvlIDs.first,
            currentGameplayInfo.storyLvlIDs.second);
        LevelSolutionsUtils.SetupLevelSolutionsView(view, playerSave, level);
    }
}

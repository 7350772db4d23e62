/// <summary>
/// Numbers the button one-based and makes it clickable only for unlocked story levels. A click
/// stores the pack and level, then dispatches the story load.
/// </summary>
public class LevelBtnMediator : ButtonMediator<LevelBtnView>
{
    [Inject] public IPlayerSave playerSave { get; set; }
    [Inject] public CurrentGameplayInfo currentGameplayInfo { get; set; }
    [Inject] public LoadStoryGameplaySignal loadGameplay { get; set; }

    public override void OnRegister()
    {
        // levelID 0 shows as "1".
        view.label.text = (view.levelID + 1).ToString();
        view.button.interactable = playerSave.IsStoryLevelUnlocked(view.packID, view.levelID);
    }

    protected override void OnClick()
    {
        // Cleared so this play is recorded, since a demo win records nothing.
        currentGameplayInfo.demoMode = false;
        currentGameplayInfo.storyLvlIDs = new Tuple<int, int>(view.packID, view.levelID);
        loadGameplay.Dispatch();
    }
}

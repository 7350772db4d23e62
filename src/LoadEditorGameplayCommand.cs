/// <summary>
/// Plays CurrentGameplayInfo.editorLevelObject on the Gameplay board in Editor mode.
/// </summary>
public class LoadEditorGameplayCommand : LoadGameplayCommand
{
    public override void Execute()
    {
        LoadNew(GameplayMode.Editor, gameplayInfo.editorLevelObject);
    }
}

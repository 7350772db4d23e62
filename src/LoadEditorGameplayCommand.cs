using strange.extensions.command.impl;

/// <summary>
/// Plays CurrentGameplayInfo.editorLevelObject on the Gameplay board in Editor mode.
/// </summary>
public class LoadEditorGameplayCommand : Command
{
}

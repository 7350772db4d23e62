using strange.extensions.signal.impl;

/// <summary>
/// Plays CurrentGameplayInfo.editorLevelObject in Editor mode.
/// </summary>
public class LoadEditorGameplaySignal : Signal
{
}

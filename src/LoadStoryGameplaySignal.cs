using strange.extensions.signal.impl;

/// <summary>
/// Plays the story level CurrentGameplayInfo.storyLvlIDs names.
/// </summary>
public class LoadStoryGameplaySignal : Signal
{
}

using strange.extensions.signal.impl;

/// <summary>
/// Plays endless level CurrentGameplayInfo.endlessLvlID.
/// </summary>
public class LoadEndlessGameplaySignal : Signal
{
}

using strange.extensions.signal.impl;

/// <summary>
/// Closes the in-game menu.
/// </summary>
public class HideInGameMenuSignal : Signal
{
}

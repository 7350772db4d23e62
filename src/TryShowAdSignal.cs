using strange.extensions.signal.impl;

/// <summary>
/// Asks for an interstitial between levels.
/// </summary>
public class TryShowAdSignal : Signal
{
}

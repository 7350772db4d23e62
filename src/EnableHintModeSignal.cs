using strange.extensions.signal.impl;

/// <summary>
/// Turns hint mode on for the solution of the given star count.
/// </summary>
public class EnableHintModeSignal : Signal<int>
{
}

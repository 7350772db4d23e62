using strange.extensions.signal.impl;

/// <summary>
/// Hides the hint arrow.
/// </summary>
public class DisableHintsAnimationSignal : Signal
{
}

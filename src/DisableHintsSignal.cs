using strange.extensions.signal.impl;

/// <summary>
/// Dispatched by HintModel when hint mode turns off.
/// </summary>
public class DisableHintsSignal : Signal
{
}

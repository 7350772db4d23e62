/*
 * Declares a Signal subclass with no payload, so its listeners receive no arguments.
 */
using strange.extensions.signal.impl;

public class OnPlayerSaveChangeSignal : Signal
{
    public OnPlayerSaveChangeSignal() { }
}

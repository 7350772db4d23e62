/*
 * Parameterless signal; ScrollRectSnapMediator jumps to the highest story pack on it.
 */
using strange.extensions.signal.impl;

public class ScrollRectSnapSignal : Signal
{
}

/*
 * Parameterless signal that carries no data to whatever is bound to it.
 */
using strange.extensions.signal.impl;

public class ShowCrossPromoSignal : Signal
{
}

/*
 * Parameterless signal, bound as a singleton in MenuContext, dispatched when the levels screen is
 * shown.
 */
using strange.extensions.signal.impl;

public class LevelsShownSignal : Signal { }

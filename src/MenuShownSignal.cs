/*
 * Parameterless signal dispatched whenever the screens controller raises OnMenu.
 */
using strange.extensions.signal.impl;

public class MenuShownSignal : Signal { }

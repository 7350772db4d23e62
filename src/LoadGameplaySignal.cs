/*
 * Declares a parameterless Strange signal for loading gameplay.
 */
using strange.extensions.signal.impl;

public class LoadGameplaySignal : Signal { }

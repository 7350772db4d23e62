/*
 * Signal carrying one bool. The result screen's back button dispatches it with its menu button's
 * resultScreen flag.
 */
using strange.extensions.signal.impl;

public class LoadMenuSignal : Signal<bool>
{
}

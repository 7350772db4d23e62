/*
 * Back button that hides the topmost window. It gives up priority, returning -1, when no window is
 * open or the top one is a GameplayFadeWindow.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VELREVEL.Windows;

public class WindowsNativeButtonController : AndroidNativeButton
{
    protected override void OnBack()
    {
        Window topWindow = WindowManager.GetTopWindow();

        if (topWindow != null)
            WindowManager.HideWindow(topWindow);
    }

    public override int GetPriority()
    {
        if (WindowManager.GetTopWindow() == null || WindowManager.GetTopWindow() is GameplayFadeWindow)
            return -1;

        return base.GetPriority();
    }
}

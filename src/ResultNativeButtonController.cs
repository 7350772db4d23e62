/*
 * Back button for a result window. It returns to the menu, passing the menu button's resultScreen
 * flag, and only while its own window is on top.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VELREVEL.Windows;

public class ResultNativeButtonController : AndroidNativeButton
{
    [SerializeField] MenuButton menuButton = null;
    [Inject] public LoadMenuSignal loadMenuSignal { get; set; }

    Window window;

    protected override void Awake()
    {
        window = GetComponent<Window>();

        // An inspector-assigned button wins; otherwise the first MenuButton among the children is
        // used.
        if (menuButton == null)
            menuButton = GetComponentInChildren<MenuButton>();

        base.Awake();
    }

    protected override void OnBack()
    {
        loadMenuSignal.Dispatch(menuButton.resultScreen);
    }

    public override int GetPriority()
    {
        // Returns -1 instead of the base priority while another window is above this one.
        if (WindowManager.GetTopWindow() != window)
            return -1;

        return base.GetPriority();
    }
}

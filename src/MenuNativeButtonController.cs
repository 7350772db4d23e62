/*
 * Handles the back button in the menu. On the main menu screen it quits the application; on any
 * other screen it slides back to the main menu. It needs a MenuScreensController on the same
 * object.
 */
using UnityEngine;
using VELREVEL.Windows;

public class MenuNativeButtonController : AndroidNativeButton
{
    MenuScreensController menuScreenController;

    protected override void Awake()
    {
        menuScreenController = GetComponent<MenuScreensController>();
        base.Awake();
    }

    protected override void OnBack()
    {
        switch (menuScreenController.currentScreen)
        {
            case ScreenName.Menu:
                Application.Quit();
                break;
            default:
                menuScreenController.ShowMenu();
                break;
        }
    }
}

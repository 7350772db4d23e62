/*
 * Handles the back button during gameplay. If the pause menu or the optional hints menu is open,
 * it closes both; otherwise it opens the pause menu.
 */
using strange.extensions.mediation.impl;
using VELREVEL.Windows;

public class InGameMenuNativeButtonController : AndroidNativeButton
{
    [UnityEngine.SerializeField] InGameMenu pauseMenu;
    [UnityEngine.SerializeField] InGameMenu hintsMenu;

    protected override void OnBack()
    {
        // hintsMenu may be left unassigned, so every use of it is null-checked, while pauseMenu
        // must be assigned.
        if (pauseMenu.isOpen || (hintsMenu != null && hintsMenu.isOpen))
        {
            pauseMenu.HideMenu();
            
            if (hintsMenu != null)
                hintsMenu.HideMenu();
        }
        else
            pauseMenu.ShowMenu();
    }
}

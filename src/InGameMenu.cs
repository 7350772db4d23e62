using UnityEngine;

/// <summary>
/// An in-game menu panel (pause or hints) that slides in and out.
/// </summary>
public class InGameMenu : MonoBehaviour
{
    [SerializeField]
    private SidePanel panel;

    public bool isOpen { get; private set; }

    public void ShowMenu()
    {
        isOpen = true;
        panel.Show();
    }

    public void HideMenu()
    {
        isOpen = false;
        panel.Hide();
    }
}

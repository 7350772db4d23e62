/*
 * Hides the assigned window when clicked, but only while the button is interactable.
 */
using VELREVEL.Windows;
using UnityEngine;
using UnityEngine.EventSystems;

public class CloseWindowBtn : ButtonView, IPointerClickHandler
{
    [SerializeField]
    private Window window;

    public void OnPointerClick(PointerEventData eventData)
    {
        if (button.interactable)
        {
            window.Hide();
        }
    }
}

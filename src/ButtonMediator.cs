using VELREVEL.Strange;
using UnityEngine.EventSystems;

/// <summary>
/// Standard button mediator.
/// </summary>
/// <typeparam name="T">A type of button.</typeparam>
public abstract class ButtonMediator<T> : BIMediator<T>, IPointerClickHandler where T : ButtonView
{
    public void OnPointerClick(PointerEventData eventData)
    {
        // A missing Button component or a disabled button swallows the click, so OnClick never
        // fires.
        if (view.button != null)
        {
            if (view.button.interactable)
            {
                OnClick();
            }
        }
    }
    
    /// <summary>
    /// Called when clicked on a button.
    /// </summary>
    protected virtual void OnClick()
    {
    }
}

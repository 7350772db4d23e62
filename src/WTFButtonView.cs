using System.Collections;
using UnityEngine;

/// <summary>
/// A button with an interactable state and a call-to-action animation (the Animator trigger
/// "CallToAction").
/// </summary>
public class WTFButtonView : ButtonView
{
    public const float CALL_TO_ACTION_INTERVAL = 1f;

    public bool interactable
    {
        set
        {
            if (button != null)
                button.interactable = value;
        }
    }

    public void CallToAction()
    {
        var animator = GetComponent<Animator>();
        if (animator != null)
            animator.SetTrigger("CallToAction");
    }

    /// <summary>
    /// Plays the call to action count times, one interval apart.
    /// </summary>
    public void RunCallToAction(int count)
    {
        StopCallToAction();
        StartCoroutine(RunCallToActionCor(count));
    }

    IEnumerator RunCallToActionCor(int count)
    {
        for (int i = 0; i < count; i++)
        {
            CallToAction();
            yield return new WaitForSeconds(CALL_TO_ACTION_INTERVAL);
        }
    }

    public void StopCallToAction()
    {
        StopAllCoroutines();
    }
}

/*
 * Shows the hint count and switches between the labelled and unlabelled variants depending on
 * whether any hints remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndlessHintsButtonView : WTFButtonView
{
    [SerializeField]
    private Text hintsCountText;

    [SerializeField]
    private GameObject withLabel;
    [SerializeField]
    private GameObject withoutLabel;

    private int hintsCount;

    public void SetHintsCount(int value)
    {
        // Any rise in count, for example from 0 to 3 after a purchase, triggers a call-to-action.
        // Since hintsCount starts at 0, a first positive value triggers it too.
        if(value > hintsCount)
        {
            CallToAction();
        }

        hintsCount = value;
        withLabel.SetActive(value > 0);
        withoutLabel.SetActive(value <= 0);
        hintsCountText.text = value.ToString();
    }

    public void SetColor(Color color)
    {
        hintsCountText.color = color;
    }
}

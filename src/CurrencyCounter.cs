using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a value out of a maximum, such as solved solutions out of those available in a pack.
/// </summary>
public class CurrencyCounter : View
{
    public Text text;

    /// <summary>
    /// The pack the menu's counter counts.
    /// </summary>
    public int packID;

    public void SetColor(Color color)
    {
        text.color = color;
    }

    public void SetValue(int value, int maxValue)
    {
        text.text = value + "/" + maxValue;
    }
}

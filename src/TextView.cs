using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A view that writes into a Text in a colour. It draws itself once on Start, after its mediator has
/// filled it.
/// </summary>
public class TextView : View
{
    public Text text;

    public Color color;

    protected override void Start()
    {
        base.Start();
        SetView();
    }

    public virtual void SetView()
    {
    }
}

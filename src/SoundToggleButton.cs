using strange.extensions.mediation.impl;
using UnityEngine.UI;

/// <summary>
/// A toggle for one sound flag; MusicButton, SFXButton and GameplaySoundBtn are its kinds.
/// </summary>
public class SoundToggleButton : View
{
    public Toggle toggle
    {
        get { return GetComponent<Toggle>(); }
    }
}

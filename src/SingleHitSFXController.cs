/*
 * Plays the hit clip only when no hit is already playing.
 */
using UnityEngine;

public class SingleHitSFXController : TileSFXController
{
    private bool isPlayingHit;

    public override void PlayHit()
    {
        if (isPlayingHit || hit == null)
        {
            return;
        }
        isPlayingHit = true;
        // Reset is invoked by name after the clip's length. For a 0.5-second clip, for example, a
        // new hit is allowed again after 0.5 seconds.
        Invoke("Reset", hit.length);

        base.PlayHit();
    }

    public virtual void Reset()
    {
        isPlayingHit = false;
    }
}

/*
 * Adds an out-of-map clip to the single-hit sound controller.
 */
using UnityEngine;

public class MovableSFXController : SingleHitSFXController
{
    [SerializeField]
    private AudioClip outOfMap;

    public void PlayOutOfMap()
    {
        PlayClip(outOfMap);
    }
}

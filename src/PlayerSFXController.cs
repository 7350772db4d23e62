/*
 * Adds hide and move clips to the movable sound controller, and plays the move clip only once per
 * reset.
 */
using UnityEngine;

public class PlayerSFXController : MovableSFXController
{
    [SerializeField]
    private AudioClip hide;
    [SerializeField]
    private AudioClip move;

    private bool movePlayed;

    public void PlayHide()
    {
        PlayClip(hide);
    }

    public void PlayMove()
    {
        // Later calls do nothing until Reset clears the flag.
        if (movePlayed)
        {
            return;
        }
        
        PlayClip(move);
        movePlayed = true;
    }

    public override void Reset()
    {
        base.Reset();

        // Clearing the flag allows the move sound to play again.
        movePlayed = false;
    }
}

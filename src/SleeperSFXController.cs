using UnityEngine;

public class SleeperSFXController : PlayerSFXController
{
    [SerializeField]
    private AudioClip hitAfterWake;

    /// <summary>
    /// The first hit plays the serialized clip; every later hit plays hitAfterWake.
    /// </summary>
    public override void PlayHit()
    {
        base.PlayHit();

        //This sound is played for hiting player tile and then it is played after waking up
        hit = hitAfterWake;
    }
}

using UnityEngine;

public class StarSFXController : TileSFXController
{
    [SerializeField]
    private AudioClip[] starHit;
    
    /// <summary>
    /// Static, so all star controllers share one counter. For example, the third star hit plays
    /// starHit[2].
    /// </summary>
    private static int currentSound = 0;

    void Start()
    {
        //Needed on level restart so sounds of starts keep rightful order
        currentSound = 0;
    }

    public override void PlayHit()
    {
        PlayClip(starHit[currentSound]);
        currentSound++;
    }
}

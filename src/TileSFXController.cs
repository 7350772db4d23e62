/*
 * Plays clips as one-shots on the AudioSource this component requires, skipping null clips.
 * Subclasses use PlayClip for their own sounds.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class TileSFXController : MonoBehaviour
{
    [SerializeField]
    protected AudioClip hit;

    private AudioSource mAudioSource;

    private void Awake()
    {
        // The source is cached in Awake, so PlayClip fails if it runs before Awake.
        mAudioSource = GetComponent<AudioSource>();
    }

    public virtual void PlayHit()
    {
        PlayClip(hit);
    }
    
    protected void PlayClip(AudioClip clip)
    {
        if (clip != null)
        {
            mAudioSource.PlayOneShot(clip);
        }
    }
}

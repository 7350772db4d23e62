using UnityEngine;

/// <summary>
/// Plays the menu and game music.
/// </summary>
public class MusicManager : MonoBehaviour
{
    [SerializeField]
    private AudioClip menuMusic;

    public void PlayMenuMusic()
    {
        var source = GetComponent<AudioSource>();
        if (source != null)
            source.PlayOneShot(menuMusic);
    }
}

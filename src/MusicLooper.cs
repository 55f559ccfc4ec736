/*
 * Plays the intro clip once, then uses Invoke to start the looping clip on a second source after
 * the intro's length has elapsed.
 */
using UnityEngine;

public class MusicLooper : MonoBehaviour
{
    public AudioSource introSource;
    public AudioSource loopSource;
    public AudioClip introClip;
    public AudioClip loopClip;

    // Start is called before the first frame update
    void Start()
    {
        introSource.clip = introClip;
        loopSource.clip = loopClip;

        loopSource.loop = true;

        introSource.Play();

        Invoke("StartLoop", introClip.length);
    }

    void StartLoop()
    {
        loopSource.Play();
    }
}

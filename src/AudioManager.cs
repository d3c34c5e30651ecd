/*
 * Plays one effect clip at a time through the object's AudioSource. Each public Play method passes
 * its clip to PlaySound, which plays it only while canPlaySound is set, then clears the flag and
 * schedules ResetSound. Requests made while the flag is clear are dropped, not queued.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private bool canPlaySound = true;
    private AudioSource audioSource;
    public AudioClip checkpoint;
    public AudioClip finish;
    public AudioClip bounce;
    public AudioClip hit;
    public AudioClip shoot;
    public AudioClip gameWinning;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void PlaySound(AudioClip clip)
    {
        if (canPlaySound)
        {
            audioSource.PlayOneShot(clip);
            canPlaySound = false;
            // The string must match the ResetSound method name, and for a 1.5 s clip every other
            // sound is ignored for 1.5 s.
            Invoke("ResetSound", clip.length);
        }
    }

    public void PlayCheckpointSound()
    {
        PlaySound(checkpoint);
    }

    public void PlayFinishSound()
    {
        PlaySound(finish);
    }

    public void PlayBounceSound()
    {
        PlaySound(bounce);
    }

    public void PlayHitSound()
    {
        PlaySound(hit);
    }

    public void PlayShootSound()
    {
        PlaySound(shoot);
    }

    public void PlayGameWinningSound()
    {
        PlaySound(gameWinning);
    }

    private void ResetSound()
    {
        canPlaySound = true;
    }
}

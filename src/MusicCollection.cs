/*
 * Plays random tracks from musicTracks through this object's AudioSource. CheckMusicState runs
 * once a second and starts a new track when playback has stopped or the active scene name has
 * changed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicCollection : MonoBehaviour
{
    public List<AudioClip> musicTracks = new List<AudioClip>();

    private AudioSource audioSource;
    private int previousTrackIndex = -1;
    private string currentScene;

    private void Start()
    {
        audioSource = GetComponent<AudioSource>();

        if (musicTracks.Count > 0)
        {
            PlayNextTrack();
        }
        else
        {
            Debug.LogWarning("No music tracks found in the MusicCollection!");
        }

        currentScene = SceneManager.GetActiveScene().name;

        InvokeRepeating("CheckMusicState", 0f, 1f);
    }

    private void CheckMusicState()
    {
        if (!audioSource.isPlaying || currentScene != SceneManager.GetActiveScene().name)
        {
            currentScene = SceneManager.GetActiveScene().name;
            PlayNextTrack();
        }
    }

    public void PlayNextTrack()
    {
        if (musicTracks.Count == 0)
        {
            return;
        }

        // The loop draws again while the index matches the previous one, unless there is only one
        // track. With three tracks and previous index 1, it draws from 0 to 2 until it gets 0 or
        // 2.
        int randomIndex;
        do
        {
            randomIndex = Random.Range(0, musicTracks.Count);
        } while (randomIndex == previousTrackIndex && musicTracks.Count > 1);

        audioSource.clip = musicTracks[randomIndex];
        audioSource.Play();
        previousTrackIndex = randomIndex;

        Debug.Log("Playing track: " + audioSource.clip.name);
    }
}

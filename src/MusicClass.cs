/*
 * Keeps an audio source alive across scene loads and plays it. Start begins playback, PlayMusic
 * starts it only when silent, and StopMusic halts it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicClass : MonoBehaviour
{
    private AudioSource audioSource;

    private void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        // Requires an AudioSource on the same object.
        audioSource = GetComponent<AudioSource>();
    }

    public void Start()
    {
        PlayMusic();
    }

    public void PlayMusic()
    {
        // Prevents the track from restarting at its beginning while it is already playing.
        if (audioSource.isPlaying) return;
            audioSource.Play();
    }

    public void StopMusic()
    {
        audioSource.Stop();
    }
}

using UnityEngine;

/// <summary>
/// Clips are swapped on one AudioSource, so each call restarts from the beginning, even if that
/// clip is already playing.
/// </summary>
public class BackgroundMusicPlayerScript : MonoBehaviour
{
    private AudioSource audioSource;

    public AudioClip mainMenuMusic;
    public AudioClip gameMusic;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayGameMusic()
    {
        audioSource.clip = gameMusic;
        audioSource.Play();
    }

    public void PlayMainMenuMusic()
    {
        audioSource.clip = mainMenuMusic;
        audioSource.Play();
    }
}

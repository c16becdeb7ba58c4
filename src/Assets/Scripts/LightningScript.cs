/*
 * Runs a lightning strike that BulletHitboxScript spawns when bullets collide. On Start it plays
 * one of three explosion clips at a random pitch between 0.8 and 1.2, and any player entering its
 * trigger is hurt through HealthManagerScript. The object is removed only when DestroyLightning is
 * called.
 */
using UnityEngine;

public class LightningScript : MonoBehaviour
{
    private HealthManagerScript healthManagerScript;

    private AudioSource audioSource;

    public AudioClip explosion1Clip;
    public AudioClip explosion2Clip;
    public AudioClip explosion3Clip;

    public int randClip;
    public float randPitch;
    // Start is called before the first frame update
    void Start()
    {
        healthManagerScript = GameObject.FindWithTag("HealthManager").GetComponent<HealthManagerScript>();
        audioSource = GetComponent<AudioSource>();
        randClip = Random.Range(1, 4);
        if (randClip == 1)
        {
            audioSource.clip = explosion1Clip;
        }
        else if (randClip == 2)
        {
            audioSource.clip = explosion2Clip;
        }
        else
        {
            audioSource.clip = explosion3Clip;
        }
        randPitch = Random.Range(0.8f, 1.2f);
        audioSource.pitch = randPitch;
        audioSource.Play();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void DestroyLightning()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player1")
        {
            // A player touching the strike loses one health point per trigger entry.
            healthManagerScript.P1Hurt();
        }
        else if (other.tag == "Player2")
        {
            healthManagerScript.P2Hurt();
        }
    }
}

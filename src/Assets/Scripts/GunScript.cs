/*
 * Drives both guns and firing. Every frame each gun pivot swings two degrees back and forth
 * between its limits. A key press spawns a bullet at that player's spawn point, flagged with its
 * owner and tracked in a per-player list. The lists are shared: BulletHitboxScript removes bullets
 * from them on hits, and HealthManagerScript empties them when a round ends. Each shot plays one
 * of three shot clips at a random pitch.
 */
using System.Collections.Generic;
using UnityEngine;

public class GunScript : MonoBehaviour
{
    public GameObject p1gun;
    public GameObject p2gun;

    public GameObject p1gunPivot;
    public GameObject p2gunPivot;

    public GameObject bulletPrefab;

    public GameObject p1Spawn;
    public GameObject p2Spawn;

    public float p1minAngle;
    public float p1maxAngle;
    public bool isP1RotatingUp;
    public bool isP2RotatingUp;
    public float p2minAngle;
    public float p2maxAngle;

    public int p1BulletCount;
    public int p2BulletCount;

    public List<GameObject> p1BulletList = new List<GameObject>();
    public List<GameObject> p2BulletList = new List<GameObject>();

    private AudioSource audioSource;

    public AudioClip shoot1Clip;
    public AudioClip shoot2Clip;
    public AudioClip shoot3Clip;

    public int randClip;
    public float randPitch;

    // Start is called before the first frame update
    void Start()
    {
        p1gun = GameObject.FindWithTag("P1Gun");
        p2gun = GameObject.FindWithTag("P2Gun");

        p1gunPivot = GameObject.FindWithTag("P1GunPivot");
        p2gunPivot = GameObject.FindWithTag("P2GunPivot");

        p1Spawn = GameObject.FindWithTag("P1GunSpawn");
        p2Spawn = GameObject.FindWithTag("P2GunSpawn");

        // Player one swings between 2 and 89 degrees; the start angle of 3 lies inside that range.
        p1maxAngle = 89;
        p1minAngle = 2;
        isP1RotatingUp = true;

        // Player two's gun faces the mirrored way, so its limits lie between 271 and 358, and its
        // "min" is the larger angle.
        p2maxAngle = 271;
        p2minAngle = 358;
        isP2RotatingUp = true;

        p1BulletCount = 0;
        p2BulletCount = 0;

        // These start angles match the ones HealthManagerScript.ResetGame restores.
        p1gunPivot.transform.localRotation = Quaternion.Euler(0, 0, 3);
        p2gunPivot.transform.localRotation = Quaternion.Euler(0, 0, 357);

        audioSource = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // The direction flips only after a limit is reached, so a pivot can pass a limit by up to
        // two degrees: from 3 going down it reaches 1 before turning up again.
        if (p1gunPivot.transform.localRotation.eulerAngles.z >= p1maxAngle)
        {
            isP1RotatingUp = false;
        }
        else if (p1gunPivot.transform.localRotation.eulerAngles.z <= p1minAngle)
        {
            isP1RotatingUp = true;
        }

        if (isP1RotatingUp)
        {
            p1gunPivot.transform.localRotation *= Quaternion.Euler(0f, 0f, 2);
        }
        else
        {
            p1gunPivot.transform.localRotation *= Quaternion.Euler(0f, 0f, -2);
        }


        // For player two, "rotating up" means the angle decreases. From 357 it steps down by 2
        // until it is at or below 271, then climbs until it is at or above 358.
        if (p2gunPivot.transform.localRotation.eulerAngles.z <= p2maxAngle)
        {
            isP2RotatingUp = false;
        }
        else if (p2gunPivot.transform.localRotation.eulerAngles.z >= p2minAngle)
        {
            isP2RotatingUp = true;
           
        }

        if (isP2RotatingUp)
        {
            p2gunPivot.transform.localRotation *= Quaternion.Euler(0f, 0f, -2);
        }
        else
        {
            p2gunPivot.transform.localRotation *= Quaternion.Euler(0f, 0f, 2);
        }

        if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.S))
        {
            // BulletScript.Start runs only before the new bullet's first frame, so setting
            // isP1Bullet on the next line still reaches Start.
            GameObject tempBullet = Instantiate(bulletPrefab, p1Spawn.transform.position, Quaternion.identity);
            tempBullet.GetComponent<BulletScript>().isP1Bullet = true;
            p1BulletList.Add(tempBullet);
            // Each player has at most three bullets; a fourth shot destroys the oldest one, at
            // index 0.
            if (p1BulletList.Count > 3)
            {
                Destroy(p1BulletList[0]);
                p1BulletList.RemoveAt(0);
            }
            // Range(1, 4) yields 1, 2 or 3, while the float Range below includes both ends.
            randClip = Random.Range(1, 4);
            if (randClip == 1)
            {
                audioSource.clip = shoot1Clip;
            }
            else if (randClip == 2)
            {
                audioSource.clip = shoot2Clip;
            }
            else
            {
                audioSource.clip = shoot3Clip;
            }
            randPitch = Random.Range(0.8f, 1.2f);
            audioSource.pitch = randPitch;
            audioSource.Play();
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            GameObject tempBullet = Instantiate(bulletPrefab, p2Spawn.transform.position, Quaternion.identity);
            tempBullet.GetComponent<BulletScript>().isP1Bullet = false;
            p2BulletList.Add(tempBullet);
            if (p2BulletList.Count > 3)
            {
                Destroy(p2BulletList[0]);
                p2BulletList.RemoveAt(0);
            }

            randClip = Random.Range(1, 4);
            if (randClip == 1)
            {
                audioSource.clip = shoot1Clip;
            }
            else if (randClip == 2)
            {
                audioSource.clip = shoot2Clip;
            }
            else
            {
                audioSource.clip = shoot3Clip;
            }
            randPitch = Random.Range(0.8f, 1.2f);
            audioSource.pitch = randPitch;
            audioSource.Play();
        }
    }
}

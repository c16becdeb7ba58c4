/*
 * Handles collisions for a bullet's hitbox, which sits on a child of the bullet, so the bullet
 * root and its BulletScript are reached through transform.parent. A hit on a player calls the
 * shared HealthManagerScript, spawns a spark, removes the bullet from GunScript's per-player list
 * and destroys it. When bullets of opposite players meet, the player-one bullet's hitbox spawns
 * lightning between them and destroys both, while the player-two bullet's hitbox only sparks and
 * removes itself from the player-two list.
 */
using System.Collections.Generic;
using UnityEngine;

public class BulletHitboxScript : MonoBehaviour
{
    private HealthManagerScript healthManagerScript;
    private ScreenShakeScript screenShakeScript;
    private SparkManagerScript sparkManagerScript;

    public GameObject lightningPrefab;

    private GunScript gunScript;

    // Start is called before the first frame update
    void Start()
    {
        // GunScript and ScreenShakeScript both live on the object tagged MainCamera.
        gunScript = GameObject.FindWithTag("MainCamera").GetComponent<GunScript>();
        healthManagerScript = GameObject.FindWithTag("HealthManager").GetComponent<HealthManagerScript>();
        screenShakeScript = GameObject.FindWithTag("MainCamera").GetComponent<ScreenShakeScript>();
        sparkManagerScript = GameObject.FindWithTag("SparkManager").GetComponent<SparkManagerScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Player1")
        {
            healthManagerScript.P1Hurt();
            sparkManagerScript.SpawnSpark(transform.parent.position, transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet);
            // The bullet leaves its owner's list before it is destroyed; otherwise the stale entry
            // would still count toward GunScript's cap of three bullets.
            if (transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet)
            {
                gunScript.p1BulletList.Remove(transform.parent.gameObject);
            }
            else
            {
                gunScript.p2BulletList.Remove(transform.parent.gameObject);
            }
            Destroy(transform.parent.gameObject);
        }
        else if (other.tag == "Player2")
        {
            healthManagerScript.P2Hurt();
            sparkManagerScript.SpawnSpark(transform.parent.position, transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet);
            if (transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet)
            {
                gunScript.p1BulletList.Remove(transform.parent.gameObject);
            }
            else
            {
                gunScript.p2BulletList.Remove(transform.parent.gameObject);
            }
            Destroy(transform.parent.gameObject);
        }
        else if (other.tag == "Bullet" && other.GetComponentInParent<BulletScript>().isP1Bullet != GetComponentInParent<BulletScript>().isP1Bullet)
        {
            // Only bullets of opposite owners reach here, and both bullets' hitboxes get this
            // trigger, so each side removes only its own bullet from its own list.
            if (GetComponentInParent<BulletScript>().isP1Bullet)
            {
                // Lightning goes at the midpoint of the two bullets: bullets at x = -1 and x = 2
                // give x = 0.5.
                SpawnLightning((other.transform.parent.position + transform.parent.position) / 2);
                sparkManagerScript.SpawnSpark(transform.parent.position,transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet);
                gunScript.p1BulletList.Remove(transform.parent.gameObject);
                // The player-two bullet is destroyed here, and its list entry is removed by that
                // bullet's own hitbox in the branch below.
                Destroy(other.transform.parent.gameObject);
                Destroy(transform.parent.gameObject);
            }
            if (!GetComponentInParent<BulletScript>().isP1Bullet)
            {
                sparkManagerScript.SpawnSpark(transform.parent.position,transform.parent.gameObject.GetComponent<BulletScript>().isP1Bullet);
                gunScript.p2BulletList.Remove(transform.parent.gameObject);
            }
        }
    }

    public void SpawnLightning(Vector3 pos)
    {
        screenShakeScript.ShakeScreen(0.5f);
        // Only the x of the midpoint is kept, so the lightning always appears at y = 0 and z = 0.
        Instantiate(lightningPrefab, new Vector3(pos.x, 0, 0), Quaternion.identity);
    }
}

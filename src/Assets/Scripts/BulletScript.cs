/*
 * Moves a bullet along a sine wave from its player's gun toward the other side, wrapping around at
 * the edge. Start reads the owning gun pivot's angle once and sorts it into one of ten bands. It
 * turns that band into a wave height (ampModifier) and a horizontal speed (xModifier), so steeper
 * shots arc higher but travel slower. Update then advances x and the wave phase y each frame and
 * places the bullet at (x, ampModifier * sin(y * periodModifier)). isP1Bullet must be set by the
 * spawner before Start runs, since it selects every per-player choice.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour
{
    public GameObject p1Spawn;
    public GameObject p2Spawn;

    public GameObject bulletPrefab;

    public bool isP1Bullet;

    public float x;
    public float y;

    public float xModifier;
    public float yModifier;

    public float periodModifier;
    public float ampModifier;

    private ParticleSystem trailParticleSystem;
    private SpriteRenderer spriteRenderer;
    private Animator bulletAnimator;

    public Texture p1Trail;
    public Texture p2Trail;

    private ParticleSystemRenderer trailParticleRenderer;

    public GameObject p1gunPivot;
    public float p1gunAngle;
    public float p1ampWeightage;
    public float p1xWeightage;
    private int p1weightCounter;

    public GameObject p2gunPivot;
    public float p2gunAngle;
    public float p2ampWeightage;
    public float p2xWeightage;
    private int p2weightCounter;

    // Start is called before the first frame update
    void Start()
    {
        trailParticleSystem = GetComponentInChildren<ParticleSystem>();
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        trailParticleRenderer = GetComponentInChildren<ParticleSystemRenderer>();
        trailParticleRenderer.sortingLayerName = "Foreground";
        bulletAnimator = GetComponent<Animator>();
        p1Spawn = GameObject.FindWithTag("P1GunSpawn");
        p2Spawn = GameObject.FindWithTag("P2GunSpawn");
        p1gunPivot = GameObject.FindWithTag("P1GunPivot");
        p2gunPivot = GameObject.FindWithTag("P2GunPivot");
        // The hitbox starts off and Update enables it once y reaches 0.7, after 14 frames at 0.05
        // per frame, so it cannot collide near the spawn point.
        GetComponentInChildren<BoxCollider2D>().enabled = false;
        y = 0;
        periodModifier = 1;
        if (isP1Bullet)
        {
            p1weightCounter = 0;
            p1gunAngle = Mathf.RoundToInt(p1gunPivot.transform.eulerAngles.z);
            // Angles are rounded to whole degrees, and 0 falls outside every band below, so it is
            // moved to 1.
            if (p1gunAngle == 0)
            {
                p1gunAngle = 1;
            }
            if (p1gunAngle == 90)
            {
                p1gunAngle = 89;
            }
            // Because of the extra i++, each pass covers a nine-degree band: [1,9], [10,18] and so
            // on up to [82,90], with the counter running 1 to 10. Angle 45 falls in band 5, giving
            // ampModifier 1.5 and xModifier 0.06; angle 89 gives 2.0 and 0.01. If no band matches,
            // the weightages keep their inspector values.
            for (int i = 0; i < 90; i += 8)
            {
                i++;
                p1weightCounter += 1;
                if (p1gunAngle >= i && p1gunAngle <= i + 8)
                {
                    p1ampWeightage = p1weightCounter;
                    p1xWeightage = 10 - p1ampWeightage;
                }
            }
            ampModifier = 1 + (p1ampWeightage * 0.1f);
            xModifier = 0.01f + (p1xWeightage * 0.01f);
            trailParticleSystem.transform.localRotation = Quaternion.Euler(0, 0, 90);
            bulletAnimator.Play("Player1BulletAnimation");
            trailParticleRenderer.material.mainTexture = p1Trail;

            x = p1Spawn.transform.position.x;
        }
        else
        {
            p2weightCounter = 0;
            p2gunAngle = Mathf.RoundToInt(p2gunPivot.transform.eulerAngles.z);
            if (p2gunAngle == 270)
            {
                p2gunAngle = 271;
            }
            // RoundToInt can yield 360 for an angle just below it, which lies outside the bands
            // below, so it is moved to 359.
            if (p2gunAngle == 360)
            {
                p2gunAngle = 359;
            }

            // Mirror of the player-one bands, counting down: [351,359] is band 1 and [270,278] is
            // band 10, so an angle near 360 gives a flat, fast shot.
            for (int i = 360; i > 270; i -= 8)
            {
                i--;
                p2weightCounter += 1;
                if (p2gunAngle <= i && p2gunAngle >= i - 8)
                {
                    p2ampWeightage = p2weightCounter;
                    p2xWeightage = 10 - p2ampWeightage;
                }
            }
            ampModifier = 1 + (p2ampWeightage * 0.1f);
            xModifier = 0.01f + (p2xWeightage * 0.01f);
            trailParticleSystem.transform.localRotation = Quaternion.Euler(0, 0, -90);
            bulletAnimator.Play("Player2BulletAnimation");
            trailParticleRenderer.material.mainTexture = p2Trail;
            x = p2Spawn.transform.position.x;
        }
        yModifier = 0.05f;
        // Every bullet starts at height 0, matching sin(0) at the start of the wave.
        transform.position = new Vector2(x, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Steps are per frame and not scaled by Time.deltaTime, so bullet speed follows the frame
        // rate.
        if (isP1Bullet)
        {
            x += xModifier;
        }
        else
        {
            x -= xModifier;
        }
        y += yModifier;

        if (y >= 0.7f)
        {
            GetComponentInChildren<BoxCollider2D>().enabled = true;
        }

        // Keeps the period factor at least 1; Start sets it to 1.
        if (periodModifier <= 1)
        {
            periodModifier = 1;
        }
        if (isP1Bullet)
        {
            // Crossing x = 3.52 mirrors the bullet to the opposite edge, for example 3.55 becomes
            // -3.55, with the trail paused and replayed around the jump.
            if (x >= 3.52f)
            {
                trailParticleSystem.Pause();
                x *= -1;
                trailParticleSystem.Play();
            }
        }
        else
        {
            if (x <= -3.52f)
            {
                trailParticleSystem.Pause();
                x *= -1;
                trailParticleSystem.Play();
            }
        }

        transform.position = new Vector2(x, ampModifier * Mathf.Sin(y * periodModifier));
    }
}

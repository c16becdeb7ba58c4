/*
 * Moves player 1 sideways with A and D. Each frame the keys change velocity, friction pulls it
 * toward zero, it is clamped to plus or minus maxVelocity, and the matching animation plays. The
 * position then shifts by velocity and is kept between -2.88 and 0. velocity is public so
 * Player2BumperScript can push it left.
 */
using UnityEngine;

public class Player1MovementScript : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// Values are in units per frame and are not scaled by Time.deltaTime.
    /// </summary>
    public float velocity, maxVelocity, acceleration, deceleration;

    private ParticleSystemRenderer p1TrailParticleRenderer;

	// Use this for initialization
	void Start ()
    {
        animator = GetComponent<Animator>();
        acceleration = 0.008f;
        deceleration = 0.004f;
        maxVelocity = 0.1f;

        p1TrailParticleRenderer = GameObject.FindWithTag("P1SmokeTrail").GetComponent<ParticleSystemRenderer>();
        p1TrailParticleRenderer.sortingLayerName = "Ground";
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (Input.GetKey(KeyCode.A))
        {
            velocity -= acceleration;
        }

        if (Input.GetKey(KeyCode.D))
        {
            velocity += acceleration;
        }

        // Holding D from rest gives a net 0.008 - 0.004 = 0.004 per frame, so the 0.1 cap is
        // reached after 25 frames.
        if (velocity > 0f)
        {
            velocity -= deceleration;
        }

        if (velocity < 0f)
        {
            velocity += deceleration;
        }

        // Stops the sign flip-flop that friction would cause near zero: 0.006 with no key held
        // drops to 0.002, which is inside the band and snaps to 0.
        if(velocity > -deceleration && velocity < deceleration && Input.GetKey(KeyCode.A) == false && Input.GetKey(KeyCode.D) == false)
        {
            velocity = 0f;
            animator.Play("Player1IdleAnimation");
        }

        if (velocity > maxVelocity)
        {
            velocity = maxVelocity;
        }

        if (velocity < -maxVelocity)
        {
            velocity = -maxVelocity;
        }

        if (velocity < 0f)
        {
            animator.Play("Player1LeftAnimation");
        }

        if (velocity > 0f)
        {
            animator.Play("Player1RightAnimation");
        }

        transform.position += new Vector3(velocity, 0f, 0f);

        // The left wall is at -2.88 and the right wall at 0, the middle line; hitting either wall
        // zeroes velocity.
        if(transform.position.x < -2.88f)
        {
            velocity = 0f;
            transform.position = new Vector3(-2.88f, transform.position.y, transform.position.z);
        }

        if(transform.position.x > 0f)
        {
            velocity = 0f;
            transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }
	}
}

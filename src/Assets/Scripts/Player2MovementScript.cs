/*
 * Moves player 2 sideways with the left and right arrow keys. Each frame the keys change velocity,
 * friction pulls it toward zero, it is clamped to plus or minus maxVelocity, and the matching
 * animation plays. The position then shifts by velocity and is kept between 0 and 2.88. velocity
 * is public so Player1BumperScript can push it right.
 */
using UnityEngine;

public class Player2MovementScript : MonoBehaviour
{
    private Animator animator;

    /// <summary>
    /// Values are in units per frame and are not scaled by Time.deltaTime.
    /// </summary>
    public float velocity, maxVelocity, acceleration, deceleration;

    private ParticleSystemRenderer p2TrailParticleRenderer;

    // Use this for initialization
    void Start()
    {
        animator = GetComponent<Animator>();
        acceleration = 0.008f;
        deceleration = 0.004f;
        maxVelocity = 0.1f;

        p2TrailParticleRenderer = GameObject.FindWithTag("P2SmokeTrail").GetComponent<ParticleSystemRenderer>();
        p2TrailParticleRenderer.sortingLayerName = "Ground";
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            velocity -= acceleration;
        }

        if (Input.GetKey(KeyCode.RightArrow))
        {
            velocity += acceleration;
        }

        // Holding the right arrow from rest gives a net 0.008 - 0.004 = 0.004 per frame, so the
        // 0.1 cap is reached after 25 frames.
        if (velocity > 0f)
        {
            velocity -= deceleration;
        }

        if (velocity < 0f)
        {
            velocity += deceleration;
        }

        // Stops the sign flip-flop that friction would cause near zero: -0.006 with no key held
        // rises to -0.002, which is inside the band and snaps to 0.
        if (velocity > -deceleration && velocity < deceleration && Input.GetKey(KeyCode.LeftArrow) == false && Input.GetKey(KeyCode.RightArrow) == false)
        {
            velocity = 0f;
            animator.Play("Player2IdleAnimation");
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
            animator.Play("Player2LeftAnimation");
        }

        if (velocity > 0f)
        {
            animator.Play("Player2RightAnimation");
        }

        transform.position += new Vector3(velocity, 0f, 0f);

        // The right wall is at 2.88 and the left wall at 0, the middle line, so player 2 stays on
        // its own half; hitting either wall zeroes velocity.
        if (transform.position.x > 2.88f)
        {
            velocity = 0f;
            transform.position = new Vector3(2.88f, transform.position.y, transform.position.z);
        }

        if (transform.position.x < 0f)
        {
            velocity = 0f;
            transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }
    }
}

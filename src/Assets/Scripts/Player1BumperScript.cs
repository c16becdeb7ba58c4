/*
 * While a collider tagged Player2 overlaps this trigger, pushes player 2 rightward by raising its
 * velocity and emits bump particles.
 */
using UnityEngine;

public class Player1BumperScript : MonoBehaviour
{
    private float bumpStrength;

    public BumpParticleSystemScript bumpParticleSystemScript;

    // Use this for initialization
    void Start()
    {
        bumpStrength = 0.1f;
        bumpParticleSystemScript = GameObject.FindWithTag("BumpParticleSystem").GetComponent<BumpParticleSystemScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Fires every physics step of the overlap, adding 0.1 each time; player 2's next Update clamps
    /// the result to its maxVelocity.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player2")
        {
            other.GetComponent<Player2MovementScript>().velocity += bumpStrength;
            bumpParticleSystemScript.Emit();
        }
    }
}

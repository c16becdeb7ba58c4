/*
 * While a collider tagged Player1 overlaps this trigger, pushes player 1 leftward by lowering its
 * velocity and emits bump particles.
 */
using UnityEngine;

public class Player2BumperScript : MonoBehaviour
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
    /// Fires every physics step of the overlap, subtracting 0.1 each time; player 1's next Update
    /// clamps the result to minus maxVelocity.
    /// </summary>
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Player1")
        {
            other.GetComponent<Player1MovementScript>().velocity -= bumpStrength;
            bumpParticleSystemScript.Emit();
        }
    }
}

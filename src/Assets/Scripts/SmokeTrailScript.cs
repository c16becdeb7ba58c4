/*
 * Each frame moves this object onto the player that matches its tag: P1SmokeTrail follows Player1
 * and P2SmokeTrail follows Player2. An object with any other tag is not moved.
 */
using UnityEngine;

public class SmokeTrailScript : MonoBehaviour
{
    private GameObject player1, player2;

    // Use this for initialization
    void Start()
    {
        // Both players are looked up once here, so they must exist and be active when this runs.
        player1 = GameObject.FindWithTag("Player1");
        player2 = GameObject.FindWithTag("Player2");
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.tag == "P1SmokeTrail")
        {
            gameObject.transform.position = player1.transform.position;
        }

        if (gameObject.tag == "P2SmokeTrail")
        {
            gameObject.transform.position = player2.transform.position;
        }
    }
}

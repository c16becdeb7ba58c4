/*
 * Reuses two fixed particle objects for hit sparks: SpawnSpark moves the chosen emitter to pos and
 * emits a burst of 7 particles there.
 */
using UnityEngine;

public class SparkManagerScript : MonoBehaviour
{
    public GameObject p1Spark, p2Spark;

    // Use this for initialization
    void Start()
    {
        p1Spark = GameObject.FindWithTag("P1SparkParticle");
        p2Spark = GameObject.FindWithTag("P2SparkParticle");
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SpawnSpark(Vector3 pos, bool isP1Bullet)
    {
        // True picks player 1's spark object; anything else uses player 2's.
        if (isP1Bullet == true)
        {
            p1Spark.transform.position = pos;
            p1Spark.GetComponent<ParticleSystem>().Emit(7);
        }
        else
        {
            p2Spark.transform.position = pos;
            p2Spark.GetComponent<ParticleSystem>().Emit(7);
        }
    }
}

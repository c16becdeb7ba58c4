/*
 * Jitters this object's x position at random each frame for the time given to ShakeScreen, then
 * snaps it back to (0, 0, -10).
 */
using UnityEngine;

public class ScreenShakeScript : MonoBehaviour
{
    public float magnitude, clamp;

    public bool isShaking;
    public float shakeTimer, shakeDuration;

    // Use this for initialization
    void Start()
    {
        clamp = 0.4f;
        magnitude = 0.2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (isShaking == true)
        {
            // Offsets of up to 0.2 build up from frame to frame, and the checks below keep the
            // drift within plus or minus 0.4; y is clamped too but is never moved here.
            transform.position += new Vector3(Random.Range(-magnitude, magnitude), 0f, 0f);

            if (transform.position.x < -clamp)
            {
                transform.position = new Vector3(-clamp, transform.position.y, transform.position.z);
            }

            if (transform.position.x > clamp)
            {
                transform.position = new Vector3(clamp, transform.position.y, transform.position.z);
            }

            if (transform.position.y < -clamp)
            {
                transform.position = new Vector3(transform.position.x, -clamp, transform.position.z);
            }

            if (transform.position.y > clamp)
            {
                transform.position = new Vector3(transform.position.x, clamp, transform.position.z);
            }

            shakeTimer += Time.deltaTime;

            if (shakeTimer >= shakeDuration)
            {
                isShaking = false;
                shakeTimer = 0f;
                // Returns to a fixed point rather than to a saved start position.
                transform.position = new Vector3(0f, 0f, -10f);
            }
        }
    }

    /// <summary>
    /// Calling again mid-shake replaces the duration but keeps shakeTimer running, so the shake
    /// ends once the total elapsed time reaches the new value.
    /// </summary>
    public void ShakeScreen(float duration)
    {
        shakeDuration = duration;
        isShaking = true;
    }
}

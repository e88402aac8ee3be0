/*
 * Makes the camera follow a target each frame, easing toward a point half a unit above it and
 * adding a fading random jitter while a shake runs. Awake stores the one instance that other
 * scripts reach through Instance. setTarget swaps the followed transform, and Shake restarts the
 * jitter timer.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

    public float dampTime;
    public Transform player;

    public static CameraController Instance { get { return instance; } }

    private static CameraController instance;
    
    private float magnitude;
    private float duration;
    float shake = 0;

	void Awake()
    {
        instance = this;
    }

	void LateUpdate () {
        if (Time.timeScale == 0) return;
        Vector3 point = player.position;
        point.y += 0.5f;
        // The factor scales with frame time so that it equals dampTime per frame at 60 fps, e.g.
        // 0.1 covers 10% of the remaining gap each frame.
        Vector3 newpos = Vector3.Lerp(transform.position, point, dampTime * Time.deltaTime*60);
        

        if (shake > 0)
        {
            // This is the fraction of the shake still left, going from 1 to 0, so the jitter
            // shrinks linearly.
            float percentComplete = shake / duration;

            // Calculate the noise parameters.
            float x = UnityEngine.Random.value * 2 - 1;
            float y = UnityEngine.Random.value * 2 - 1;

            // Set the new position.
            x *= magnitude * percentComplete;
            y *= magnitude * percentComplete;
            newpos.x += x;
            newpos.y += y;


            // Update the shake timer.
            shake -= Time.deltaTime;
        }
        newpos.z = this.transform.position.z;
        transform.position = newpos;
	}

    public void setTarget(Transform pos)
    {
        player = pos;
    }

    public void Shake(float magnitude, float duration)
    {
        this.magnitude = magnitude;
        this.duration = duration;
        shake = duration;
    }
}

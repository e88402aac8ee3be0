/*
 * Launches the shot along its local right axis at speed and destroys it on any collision.
 */
using UnityEngine;
public class ShotMover : MonoBehaviour {
    public float speed;
    Rigidbody2D rb2D;
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        rb2D.velocity = transform.right * speed;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        Destroy(gameObject);
    }
}

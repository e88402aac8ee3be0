/*
 * Gives this body the player's horizontal velocity scaled by strength when the player enters its
 * trigger; for example, 4 × 1.1 = 4.4.
 */
using UnityEngine;

public class ChainController : MonoBehaviour
{
    Rigidbody2D rg2D;
    public float strength = 1.1f;
    // Use this for initialization
    void Start()
    {
        rg2D = GetComponent<Rigidbody2D>();

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            
            rg2D.velocity = new Vector2(coll.attachedRigidbody.velocity.x * strength, rg2D.velocity.y);
        }
    }
}

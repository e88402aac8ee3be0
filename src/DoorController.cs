using UnityEngine;

public class DoorController : MonoBehaviour
{
    public static bool GameEnd { get; private set; }

    public bool KeyCollected;

    private void Awake()
    {
        GameEnd = false;
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Only the hero with the key ends the level, once.
        if (coll.gameObject.tag != "Player" || !KeyCollected || GameEnd)
        {
            return;
        }

        GameEnd = true;
        EventAggregator.GameEnded.Publish(gameObject);
    }
}

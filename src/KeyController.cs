using UnityEngine;

public class KeyController : MonoBehaviour
{
    public DoorController door;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag != "Player")
        {
            return;
        }

        // The key is hidden and its door unlocked.
        gameObject.SetActive(false);
        door.KeyCollected = true;
    }

    /// <summary>
    /// Shows the key again and locks its door.
    /// </summary>
    public void RestoreKeyAndDoor()
    {
        gameObject.SetActive(true);
        door.KeyCollected = false;
    }
}

/*
 * Acts as the scene-wide singleton that holds the battery count, with a checkpoint snapshot. Save
 * records the key state and the count, and makes collected batteries permanent. Restore puts the
 * uncollected key, door and batteries back and resets the count to the saved value.
 */
using UnityEngine;

public class ManagerController : MonoBehaviour
{

    public GameObject buttery1;
    public GameObject buttery2;
    public GameObject buttery3;
    public KeyController key;

    /// <summary>
    /// Incremented by BatteryFlyer and read by BatteryShower and the HUD.
    /// </summary>
    public int BatteryCount { get; set; }
    public static ManagerController Instance { get { return instance; } }
    bool door;
    public int BatterySaved;
    static ManagerController instance;

    void Awake()
    {
        instance = this;
    }

    public void Save()
    {
        door = key.door.KeyCollected;

        // A battery that is inactive was collected before this checkpoint. It is destroyed and its
        // reference cleared, so Restore never reactivates it.
        if (buttery1 != null && !buttery1.activeInHierarchy)
        {
            Destroy(buttery1);
            buttery1 = null;
        }
        if (buttery2 != null && !buttery2.activeInHierarchy)
        {
            Destroy(buttery2);
            buttery2 = null;
        }
        if (buttery3 != null && !buttery3.activeInHierarchy)
        {
            Destroy(buttery3);
            buttery3 = null;
        }
        BatterySaved = BatteryCount;
    }

    public void Restore()
    {
        // The key and door are reset only if the key had not been collected when the last snapshot
        // was taken.
        if (!door)
        {
            key.RestoreKeyAndDoor();
        }

        if (buttery1 != null)
            buttery1.SetActive(true);

        if (buttery2 != null)
            buttery2.SetActive(true);

        if (buttery3 != null)
            buttery3.SetActive(true);
        // Rolls the count back to the snapshot, e.g. 2 at the checkpoint, then 3 before dying,
        // gives 2.
        BatteryCount = BatterySaved;
    }
}

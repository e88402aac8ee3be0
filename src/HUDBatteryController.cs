using UnityEngine;
using UnityEngine.UI;

public class HUDBatteryController : MonoBehaviour
{
    public int Index;
    public Sprite BatteryComleted;
    private Sprite batteryIncompleted;

    // Use this for initialization
    void Start ()
    {
        // The sprite set in the editor is kept as the empty icon to restore on respawn.
        batteryIncompleted = GetComponent<Image>().sprite;

        EventAggregator.BatteryCollided.Subscribe(onBatteryCollided);
        EventAggregator.CharacterRespawned.Subscribe(onPlayerRespawn);
    }

    private void onBatteryCollided(GameObject gObject)
    {
        // Only the icon whose Index equals the count fills in.
        if (Manager.BatteryCount == Index)
        {
            GetComponent<Image>().sprite = BatteryComleted;
        }
    }
    
    /// <summary>
    /// Icons up to the count show full; the others go back to empty.
    /// </summary>
    private void onPlayerRespawn(GameObject gObject)
    {
        if (Index <= Manager.BatteryCount)
        {
            GetComponent<Image>().sprite = BatteryComleted;
        } else
        {
            GetComponent<Image>().sprite = batteryIncompleted;
        }
    }
}

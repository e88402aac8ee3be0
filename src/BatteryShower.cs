/*
 * Shows one battery slot of the HUD. Each frame it shows the full sprite once the shared battery
 * count reaches this slot's num, and otherwise the Image's starting sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class BatteryShower : MonoBehaviour
{
    public Sprite full;
    public Sprite nope;
    public Image shower;

    void Awake()
    {
        shower = GetComponent<Image>();
        nope = shower.sprite;
    }
	
    void Update()
    {
        // With num = 2, a count of 2 or 3 shows full and a count of 0 or 1 shows empty.
        if (num <= ManagerController.Instance.BatteryCount)
        {
            shower.sprite = full;
        }
        else
        {
            shower.sprite = nope;
        }
    }

    public int num;
}

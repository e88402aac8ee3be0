/*
 * Counts collected batteries and deaths for the scene through aggregator events, and on game end
 * records the batteries and opens the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour {

	public static int DieCount { get; private set;}
    public static int BatteryCount { get; private set; }

    int batterySaved;
   
	// Use this for initialization
	void Awake()
	{
        EventAggregator ea = new EventAggregator();
        ea.Init();
        BatteryCount = 0;
        DieCount = 0;

        EventAggregator.CharacterDied.Subscribe(onPlayerDied);
        EventAggregator.BatteryCollided.Subscribe(onBatteryCollided);
        EventAggregator.CheckpointCollided.Subscribe(onCheckpointCollided);
		EventAggregator.GameEnded.Subscribe (onGameEnd);
	}

    void onBatteryCollided(GameObject g)
    {
        BatteryCount++;
    }
    void onCheckpointCollided(GameObject g)
    {
        batterySaved = BatteryCount;
    }

    void onPlayerDied(GameObject g)
    {
        // Rolls back to the checkpoint snapshot: 3 at the checkpoint and 5 at death gives 3, and
        // with no checkpoint yet it returns to 0.
        BatteryCount = batterySaved;
        DieCount++;
    }

	void onGameEnd(GameObject g)
	{
		GameData.Instance.SaveBatteries (BatteryCount);
		GameData.Instance.OpenNextLevel ();
	}
}

using System;
using UnityEngine;

public class EventAggregator
{
    public static GameEvent CharacterDied = new GameEvent();
    public static GameEvent CharacterRespawned = new GameEvent();
    public static GameEvent CheckpointCollided = new GameEvent();
    public static GameEvent BatteryCollided = new GameEvent();
    public static GameEvent GameEnded = new GameEvent();
    public static GameEvent BloodNegatived = new GameEvent();
    public static GameEvent BloodPositived = new GameEvent();

    /// <summary>
    /// Makes every event fresh, so a level starts with no subscribers left from the last.
    /// </summary>
    public void Init()
    {
        CharacterDied = new GameEvent();
        CharacterRespawned = new GameEvent();
        CheckpointCollided = new GameEvent();
        BatteryCollided = new GameEvent();
        GameEnded = new GameEvent();
        BloodNegatived = new GameEvent();
        BloodPositived = new GameEvent();
    }

    public class GameEvent
    {
        private Action<GameObject> handlers;

        public void Subscribe(Action<GameObject> handler)
        {
            handlers += handler;
        }

        /// <summary>
        /// Calls every subscriber in the order they subscribed.
        /// </summary>
        public void Publish(GameObject gObject)
        {
            if (handlers != null)
            {
                handlers(gObject);
            }
        }
    }
}

using System;
using UnityEngine;

public class EventAggregator
{
    public static GameEvent CharacterDied;
    public static GameEvent CharacterRespawned;
    public static GameEvent CheckpointCollided;
    public static GameEvent BatteryCollided;
    public static GameEvent GameEnded;
    public static GameEvent BloodNegatived;
    public static GameEvent BloodPositived;

    // The events exist before any level's Init, so a scene without a Manager can publish.
    static EventAggregator()
    {
        new EventAggregator().Init();
    }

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

/*
 * Moves each respawned object to this object's position and gives it this object's scale.
 */
using UnityEngine;

public class Respawn : MonoBehaviour {
	void Start () {
        EventAggregator.CharacterRespawned.Subscribe(onRespawn);
	}

    void onRespawn(GameObject gObject)
    {
		gObject.transform.position = transform.position;
		gObject.transform.localScale = transform.localScale;
    }

}

using UnityEngine;

public class BackKeyController : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// GetKey is true on every frame the key is held, not only on the press.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("MainScene");
			return;
		}
	}
}

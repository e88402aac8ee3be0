/*
 * Sets up one level button on the level-select screen. A level missing from GameState stays locked
 * and can't be selected. An opened level shows its number, unlocks, and fills one star per saved
 * battery.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPanelController : MonoBehaviour {

	public int levelId;
	public Text Label;
	public Image Lock;

	public Image Star1;
	public Image Star2;
	public Image Star3;

	public Sprite Collected;

	Button button;
	LevelInfo lvl;

	void Start () {
		lvl = GameState.getLevel(levelId);
		if(lvl == null){
			Label.enabled = false;
			return;
		}

		Lock.enabled = false;
		Label.enabled = true;
		Label.text = levelId + string.Empty;

		// Only 1, 2 or 3 change the stars. A value of 0, or any other, leaves every star on its
		// default sprite.
		switch(lvl.Batteries){
			case 1: Star1.sprite = Collected; break; 
			case 2: { Star1.sprite = Collected; Star2.sprite = Collected;} break; 
			case 3: {Star1.sprite = Collected; Star2.sprite = Collected; Star3.sprite = Collected;} break; 
		}
	}
	public void OnLevelSelected(){
		if(lvl == null) return;
		GameState.Current = lvl;
        Debug.Log("Hay2 " + GameState.Current.LevelId);
        // Level N loads scene N + 1. For example, level 1 loads scene 2, past the scenes 0 and 1
        // used by the HUD's menu and level-select buttons.
        Application.LoadLevel(levelId+ 1);
		GameManager.Save();
	}
}

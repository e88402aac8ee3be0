/*
 * Drives the in-level HUD: the pause menu, the level-complete panel and the sound toggle. Pausing
 * sets the time scale to 0. Continue, restart, menu and level-select set it back to 1. When
 * GameEnded fires, it records the battery result, opens the next level, points GameState.Current
 * at it and saves.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GameHUDController : MonoBehaviour {

	public GameObject Menu;
	public GameObject Complited;
    public GameObject PauseButton;
	public Text SoundText;
	public AudioListener GameAudio;

	bool menuOpened;

	void Awake () {
		Complited.SetActive(false);
		Menu.SetActive(false);
		CheckSound();
	}

	void Start () {
		EventAggregator.GameEnded.Subscribe(onGameEnd);
	}

	void onGameEnd(GameObject g){
		// Unity reports a destroyed component as null, so a call that arrives after this HUD is
		// gone does nothing.
		if (this == null) return;
		Complited.SetActive(true);
		// Keeps only the best battery count for the level; it never lowers it.
		if(ManagerController.Instance.BatteryCount > GameState.Current.Batteries)
			GameState.Current.Batteries = ManagerController.Instance.BatteryCount;
		GameState.OpenNextLevel();
		GameState.Current = GameState.getLevel(GameState.Current.LevelId + 1);
		GameManager.Save();
	}

	public void OnPauseClicked(){
		// Pausing is blocked once the level has ended.
		if (DoorController.GameEnd) return;
        PauseButton.SetActive(false);
		Menu.SetActive(true);
		menuOpened = true;
		Time.timeScale = 0;
	}

	public void OnNextClicked(){
        // Current was already moved forward in onGameEnd. Level N lives in scene N + 1, the same
        // mapping LevelPanelController uses.
        Application.LoadLevel(GameState.Current.LevelId + 1);

    }

    public void OnShare()
    {
        // Sharing only happens once a screenshot file exists.
        if(File.Exists(Path.Combine(Application.persistentDataPath, "shot.png")))
        {
            Screenshot.onShareClick();
        }
    }
	public void OnRestart(){
		Time.timeScale = 1;
		Application.LoadLevel(Application.loadedLevel);
	}

	public void OnMenuClicked(){
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}

	public void OnSoundsClicked(){
		GameState.Sounds = !GameState.Sounds;
		CheckSound();
		GameManager.Save();
	}

	public void OnLevelClicked(){
		Time.timeScale = 1;
		Application.LoadLevel(1);
	}

	public void OnContinueClick(){
		Time.timeScale = 1;
        PauseButton.SetActive(true);
        Menu.SetActive(false);
		menuOpened = false;
	}

	/// <summary>
	/// Escape toggles between pausing and continuing.
	/// </summary>
	void Update () {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if(menuOpened)
            {
                OnContinueClick();
            }
            else
            {
                OnPauseClicked();
            }
        }

	}

	/// <summary>
	/// Applies GameState.Sounds in three places: the label text, the AudioSource on the object
	/// tagged Music (if that object exists) and the global listener volume.
	/// </summary>
	public void CheckSound(){
        GameObject music = GameObject.FindGameObjectWithTag("Music");
		if(GameState.Sounds){
			SoundText.text = "Sound: On";
			if (music) music.GetComponent<AudioSource>().enabled = true;
			AudioListener.volume = 1;
		}else{
			SoundText.text = "Sound: off";
			if (music) music.GetComponent<AudioSource>().enabled = false;
            AudioListener.volume = 0;
		}
	}
}

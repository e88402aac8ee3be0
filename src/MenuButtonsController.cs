/*
 * Sets up the main menu. It loads saved state, creates the Music, Screenshot and Flurry objects
 * once so they persist across scenes, and labels the play and sound buttons from GameState. Button
 * handlers toggle and save sound, load the next level or the levels scene, or quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonsController : MonoBehaviour {

	public Text play;
	public Text SoundText;
    public GameObject Music;
    public GameObject Flurry;
    public GameObject Screenshot;

    void Awake()
    {
        GameManager.Load();
        // The tag lookup stops a second copy from being made when the menu reloads, since the
        // earlier copy survives through DontDestroyOnLoad.
        if (GameObject.FindGameObjectWithTag("Music") == null)
        {
            GameObject music = Instantiate(Music, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(music);
        }


        if (GameObject.FindGameObjectWithTag("Screenshot") == null)
        {
            GameObject screenshot = Instantiate(Screenshot, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(screenshot);
        }

        if (GameState.Current.LevelId > 1)
        {
            play.text = "Continue";
        }
        // This must run after the Music object exists, because CheckSound finds it by tag.
        CheckSound();

        if (GameObject.FindGameObjectWithTag("Flurry") == null)
        {
            GameObject flurry = Instantiate(Flurry, Vector3.zero, Quaternion.identity);
            DontDestroyOnLoad(flurry);
        }
    }
	public void OnSoundsClicked(){
		GameState.Sounds = !GameState.Sounds;
		GameManager.Save();
		CheckSound();
	}
    public void OnPlayClick()
    {
        // The scene index is LevelId + 1, capped at 21: LevelId 5 loads index 6, while LevelId 21
        // or higher loads 21.
        if (GameState.Current.LevelId+1 < 22)
        {
            Debug.Log("Hay" + GameState.Current.LevelId);
            Application.LoadLevel(GameState.Current.LevelId + 1);
        }
        else
        {
            Application.LoadLevel(21);
        }
	}

	public void OnLevelsClick(){
		Application.LoadLevel("LevelsScene");
	}

	public void OnExitClick(){
		Application.Quit();
	}

	public void CheckSound(){
		if(GameState.Sounds){
			SoundText.text = "Sound: On";
			GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().enabled = true;
		}else{
			SoundText.text = "Sound: off";
			GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().enabled = false;
		}
	}
}

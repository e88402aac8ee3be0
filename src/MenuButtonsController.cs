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
        // Must run first: later lines read GameState.Current and Sounds.
        GameManager.Load();
        // The tag check keeps one persistent instance when the menu scene is entered again.
        if (GameObject.FindGameObjectWithTag("Music") == null)
        {
            GameObject lol = Instantiate(Music, Vector3.zero, Quaternion.identity) as GameObject;
            DontDestroyOnLoad(lol);
        }


        if (GameObject.FindGameObjectWithTag("Screenshot") == null)
        {
            GameObject lol = Instantiate(Screenshot, Vector3.zero, Quaternion.identity) as GameObject;
            DontDestroyOnLoad(lol);
        }

        // Any progress past the first level turns Play into Continue.
        if (GameState.Current.LevelId > 1)
        {
            play.text = "Continue";
        }
        CheckSound();

        if (GameObject.FindGameObjectWithTag("Flurry") == null)
        {
            GameObject lol = Instantiate(Flurry, Vector3.zero, Quaternion.identity) as GameObject;
            DontDestroyOnLoad(lol);
        }
    }
	public void OnSoundsClicked(){
		GameState.Sounds = !GameState.Sounds;
		GameManager.Save();
		CheckSound();
	}
    public void OnPlayClick()
    {
        // Scene index is capped at 21: LevelId 20 loads 21, and anything higher also loads 21.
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
			// Relies on the Music object made in Awake existing.
			GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().enabled = true;
		}else{
			SoundText.text = "Sound: off";
			GameObject.FindGameObjectWithTag("Music").GetComponent<AudioSource>().enabled = false;
		}
	}
}

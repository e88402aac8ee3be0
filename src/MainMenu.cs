/*
 * Main menu handlers: play opens the Levels scene, control opens the Control scene, exit quits,
 * and the sound button toggles and saves the sound setting. Start applies the stored sound
 * setting, so the label and audio match it from the first frame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour 
{

    public Text textComponent;

	void Start () 
    {
        CheckSound();
	}
	
	public void onPlayClick()
    {
        SceneManager.LoadScene("Levels");
    }

    public void onControlClick()
    {
        SceneManager.LoadScene("Control");
    }

    public void onSoundsClick()
    {
        GameData.Instance.Sound = !GameData.Instance.Sound;
        GameData.Instance.Save();
        CheckSound();
    }

    public void onExitClick()
    {
        // Application.Quit has no effect while running inside the Unity editor.
        Application.Quit();
    }

    /// <summary>
    /// Writes the localized on/off label and sets both Core's AudioSource and the global listener
    /// volume. It needs an object named Core with an AudioSource in the scene.
    /// </summary>
    private void CheckSound()
    {
        if (GameData.Instance.Sound)
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    textComponent.text = "Звук: вкл";
                    break;
                case SystemLanguage.Ukrainian:
                    textComponent.text = "Звук: вкл";
                    break;
                default:
                    textComponent.text = "Sounds: on";
                    break;
            }

            GameObject.Find("Core").GetComponent<AudioSource>().enabled = true;
            AudioListener.volume = 1.0f;
        }
        else
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    textComponent.text = "Звук: выкл";
                    break;
                case SystemLanguage.Ukrainian:
                    textComponent.text = "Звук: выкл";
                    break;
                default:
                    textComponent.text = "Sounds: off";
                    break;
            }

            GameObject.Find("Core").GetComponent<AudioSource>().enabled = false;
            AudioListener.volume = 0f;
        }
    }
}

/*
 * Shows the level-complete panel when GameEnded is published: it freezes time, shows the death
 * count, and hides the pause and on-screen control buttons. It then offers next level, level list,
 * sound toggle and exit. Each button that leaves the scene first sets Time.timeScale back to 1,
 * because timeScale is global and a value of 0 would carry into the loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class CompletedMenu : MonoBehaviour 
{

    public GameObject PauseBtn;
    public Text DieCount;

    public Text textComponent;

    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject jumpBtn;
    public GameObject respawnBtn;

	void Start () {
        // The panel starts hidden and appears only through onGameEnd.
        gameObject.SetActive(false);
        EventAggregator.GameEnded.Subscribe(onGameEnd);
	}

    public void onGameEnd(GameObject g)
    {
        // A timeScale of 0 stops time-scaled movement and timers behind the panel.
        Time.timeScale = 0;
        // Appending string.Empty turns the count into text.
        DieCount.text = Manager.DieCount + string.Empty;

        // Syncs the sound label and audio with the stored setting each time the panel appears.
        CheckSound();

        PauseBtn.SetActive(false);
        gameObject.SetActive(true);

        respawnBtn.SetActive(false);
        leftBtn.SetActive(false);
        rightBtn.SetActive(false);
        jumpBtn.SetActive(false);

    }
	
	public void onNextClick()
    {
        Time.timeScale = 1;
        string nextLevelName = GameData.Instance.GetNextLevelName();
        // A null or empty name means there is no next level, so play falls back to the Menu scene.
        if (!string.IsNullOrEmpty(nextLevelName))
        {
            SceneManager.LoadScene(nextLevelName);
        }
        else
        {
            SceneManager.LoadScene("Menu");
        }
        // An ad is shown only when one is ready and the current level's ID is greater than 2.
        if (GameData.Instance.CurrentLevel.LevelID > 2 && Advertisement.IsReady())
        {
            Advertisement.Show();
        }
    }

    public void onLevelsClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Levels");
    }

    public void onSoundsClick()
    {
        // Flips and saves the setting, then applies it through CheckSound.
        GameData.Instance.Sound = !GameData.Instance.Sound;
        GameData.Instance.Save();
        CheckSound();
    }

    public void onExitClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }

    /// <summary>
    /// Sets the localized on/off label and enables or disables audio to match
    /// GameData.Instance.Sound; Russian and Ukrainian systems get the same string. It expects a
    /// scene object named Core that carries an AudioSource.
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
            // AudioListener.volume is global, so 1 or 0 here restores or mutes all audio, not only
            // Core's source.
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

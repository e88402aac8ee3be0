/*
 * Pause panel. Pausing freezes time, shows the current death count, and swaps the pause button and
 * touch controls for the panel; resuming reverses exactly those changes. Restart reloads the
 * active scene and exit loads Menu, and each first sets timeScale to 1 so the next scene is not
 * frozen. The sound button toggles, saves and applies the sound setting.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PauseMenu : MonoBehaviour
{
    public Text textComponent;
    public Text dieCount;

    public GameObject PauseBtn;

    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject jumpBtn;
    public GameObject respawnBtn;

    void Start()
    {
        // Applies the stored sound setting at load, so the label is correct before the panel is
        // first opened.
        CheckSound();
    }

    public void onPauseClick()
    {
        // The count is read when pause is pressed, so it includes deaths up to this moment.
        dieCount.text = Manager.DieCount + string.Empty;
        Time.timeScale = 0;
        PauseBtn.SetActive(false);
        gameObject.SetActive(true);
        respawnBtn.SetActive(false);
        leftBtn.SetActive(false);
        rightBtn.SetActive(false);
        jumpBtn.SetActive(false);
    }

    public void onResumeClick()
    {
        Time.timeScale = 1;
        PauseBtn.SetActive(true);
        gameObject.SetActive(false);
        // Resume turns on the same four controls that pause turned off, whatever their state was
        // before pausing.
        respawnBtn.SetActive(true);
        leftBtn.SetActive(true);
        rightBtn.SetActive(true);
        jumpBtn.SetActive(true);
    }

    public void onRestartClick()
    {
        Time.timeScale = 1;
        // Loading by build index restarts the same level from its initial state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void onSoundClick()
    {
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
    /// Sets the localized on/off label and sets Core's AudioSource and the global AudioListener
    /// volume. It needs a scene object named Core with an AudioSource.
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

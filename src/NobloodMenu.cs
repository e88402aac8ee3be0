/*
 * Blocking panel for a negative blood value. BloodNegatived freezes time, shows the panel, and
 * hides the pause button and the controls of the current input type; BloodPositived reverses all
 * of this. Start checks the stored value once, so a scene that loads with negative blood opens the
 * panel at once. Exit restores time and loads Menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class NobloodMenu : MonoBehaviour 
{
    public GameObject pauseBtn;
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject jumpBtn;
    public GameObject fullJumpBtn;
    public GameObject respawnBtn;

	void Start () 
    {
        // Subscribing comes before the publish below, so this object's own handler is registered
        // when it raises BloodNegatived.
        EventAggregator.BloodNegatived.Subscribe(onBloodNegatived);
        EventAggregator.BloodPositived.Subscribe(onBloodPositived);
        gameObject.SetActive(false);
        if (GameData.Instance.BloodValue < 0)
        {
            EventAggregator.BloodNegatived.Publish(gameObject);
        }
	}

    public void onBloodNegatived(GameObject g)
    {
        Time.timeScale = 0;
        gameObject.SetActive(true);
        pauseBtn.SetActive(false);
        // InputType 1 hides only the full-jump button, 2 hides the left, right, jump and respawn
        // buttons, and 0 or any other value hides none.
        switch (GameData.Instance.InputType)
        {
            case 1:
                fullJumpBtn.SetActive(false);
                break;
            case 2:
                respawnBtn.SetActive(false);
                leftBtn.SetActive(false);
                rightBtn.SetActive(false);
                jumpBtn.SetActive(false);
                break;
            case 0:
                break;
        }
    }

    public void onBloodPositived(GameObject g)
    {
        Time.timeScale = 1;
        gameObject.SetActive(false);
        pauseBtn.SetActive(true);
        switch (GameData.Instance.InputType)
        {
            case 1:
                fullJumpBtn.SetActive(true);
                break;
            case 2:
                respawnBtn.SetActive(true);
                leftBtn.SetActive(true);
                rightBtn.SetActive(true);
                jumpBtn.SetActive(true);
                break;
            case 0:
                break;
        }
    }
    
    /// <summary>
    /// A finished ad adds 33 to BloodValue and saves it, so -10 becomes 23; a skipped or failed ad
    /// is only logged.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                GameData.Instance.BloodValue += 33;
                GameData.Instance.Save();
                break;
            case ShowResult.Skipped:
                Debug.LogWarning("Video was skipped.");
                break;
            case ShowResult.Failed:
                Debug.LogError("Video failed to show.");
                break;
        }
    }
	
	public void onExitClick()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Menu");
    }
}

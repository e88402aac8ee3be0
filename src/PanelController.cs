/*
 * Drives one level-select button. Awake finds or registers the Level record for LevelID, and Start
 * imports progress from an older save file once. UpdateState then shows either the lock or the
 * earned battery sprites. Clicking an opened level makes it current, saves, and loads its scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class PanelController : MonoBehaviour
{
    public string SceneName;
    public int LevelID = -1;

    private Level lvl;

    public Sprite BatteryCompleted;

    public Text LevelText;
    public Image Battery1;
    public Image Battery2;
    public Image Battery3;
    public Image Lock;

    void Awake()
    {
        lvl = GameData.Instance.FindLevelByID(LevelID);
        // A missing record is created and registered, so lvl is never null after Awake.
        if(lvl == null)
        {
            lvl = new Level(LevelID, SceneName);
            GameData.Instance.AddLevel(lvl);
        }

        // Level 1 is always unlocked, so at least one level is playable.
        if (lvl.LevelID == 1)
        {
            lvl.Opened = true;
        }
    }

    public void Start()
    {
        // The flag is set even when no file exists, so only the first panel to reach Start tries
        // the import.
        if (!GameData.Instance.SyncWithOldVersion)
        {
            if (File.Exists(Application.persistentDataPath + "/Saves.ax"))
            {
                BinaryFormatter bf = new BinaryFormatter();
                FileStream file = File.Open(Application.persistentDataPath + "/Saves.ax", FileMode.Open);
                GameState.Instance = (GameState)bf.Deserialize(file);
                file.Close();

                // Each old entry opens the matching level and copies its battery count. Entries
                // with no registered level are skipped.
                foreach (var oldLevel in GameState.Levels)
                {
                    Level newLevel = GameData.Instance.GetLevelByID(oldLevel.LevelId);
                    if (newLevel != null)
                    {
                        newLevel.Opened = true;
                        newLevel.Batteries = oldLevel.Batteries;
                    }
                }
            }
            GameData.Instance.SyncWithOldVersion = true;
        }

        UpdateState();
    }

    public void UpdateState()
    {
        if (lvl.Opened)
        {
            LevelText.text = LevelID + string.Empty;
            Lock.gameObject.SetActive(false);
            // A count of 0, or any value outside 1–3, leaves every battery sprite unchanged.
            switch (lvl.Batteries)
            {
                case 1:
                    Battery1.sprite = BatteryCompleted;
                    break;
                case 2:
                    Battery1.sprite = BatteryCompleted;
                    Battery2.sprite = BatteryCompleted;
                    break;
                case 3:
                    Battery1.sprite = BatteryCompleted;
                    Battery2.sprite = BatteryCompleted;
                    Battery3.sprite = BatteryCompleted;
                    break;
            }
        }
        else
        {
            // Locked panels hide all batteries and leave LevelText as it is.
            Battery1.gameObject.SetActive(false);
            Battery2.gameObject.SetActive(false);
            Battery3.gameObject.SetActive(false);
        }
    }

    public void onClick()
    {
        if (!lvl.Opened) return;

        GameData.Instance.CurrentLevel = lvl;
        // Saving happens before LoadScene, so the chosen current level is stored.
        GameData.Instance.Save();
        SceneManager.LoadScene(lvl.SceneName);
    }
}

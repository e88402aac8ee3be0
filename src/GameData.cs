/*
 * Keeps game settings and level progress, persisted to save.bin in the persistent data folder
 * through BinaryFormatter. Load sets the static Instance, to the deserialized object or, when no
 * file exists, to this object after filling defaults and saving. Progress methods find levels in
 * Levels by comparing IDs with CurrentLevel and save when a value changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

[System.Serializable]
public class GameData
{
    public static GameData Instance { get; private set; }

    public Level CurrentLevel;
    /// <summary>
    /// Private, yet BinaryFormatter writes it with the other fields, so the level list survives a
    /// save and load.
    /// </summary>
    private List<Level> Levels;

    public bool Sound;
    public float BloodValue;

    public int InputType;

    public DateTime GameTime;

    public bool SyncWithOldVersion;

    public void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/save.bin"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            using (FileStream fileStream = new FileStream(Application.persistentDataPath + "/save.bin", FileMode.Open))
            {
                // Instance becomes the deserialized copy rather than this object.
                Instance = (GameData)bf.Deserialize(fileStream);
            }
            Debug.Log("GameData loaded.");
        }
        else
        {
            Debug.Log("GameData created.");
            Sound = true;
            BloodValue = 100f;
            Levels = new List<Level>();
            GameTime = System.DateTime.Now;
            InputType = 1;
            // Save runs before Instance is assigned, writing the defaults so the next Load takes
            // the file branch.
            Save();
            Instance = this;
        }
    }

    public Level GetLevelByID(int levelId)
    {
        Level lvl = null;
        // No break: if several levels share the ID the last one wins, and no match gives null.
        foreach (Level level in Levels)
        {
            if (levelId == level.LevelID)
                lvl = level;
        }
        if (lvl == null) {
            return null;
        } else {
            return lvl;
        }
    }

    public string GetNextLevelName()
    {
        Level _nextLvl = null;
        foreach (Level level in Levels)
        {
            // Looks for the ID one above the current one, so a current level 3 picks level 4.
            if (CurrentLevel.LevelID + 1 == level.LevelID)
                _nextLvl = level;
        }
        if (_nextLvl == null) {
            Debug.Log ("Null Level Returned");
            return null;
        } else {
            Debug.Log ("NextLvl Id: " + _nextLvl.LevelID + "SceneName: " + _nextLvl.SceneName);
			// Moves CurrentLevel forward, so later calls to OpenNextLevel or SaveBatteries act on
			// the new level.
			CurrentLevel = _nextLvl;
            return _nextLvl.SceneName;
        }
            
    }

    public void Save()
    {
        BinaryFormatter bf = new BinaryFormatter();
        using (FileStream fileStream = new FileStream(Application.persistentDataPath + "/save.bin", FileMode.Create))
        {
            bf.Serialize(fileStream, this);
        }
        Debug.Log("GameData saved.");
    }

    internal void AddLevel(Level level)
    {
        Levels.Add(level);
    }

    public void OpenNextLevel()
    {
		Level _nextLvl = null;
		foreach (Level level in Levels)
		{
			if (CurrentLevel.LevelID + 1 == level.LevelID)
				_nextLvl = level;
		}
		if (_nextLvl == null) {
			return;
		} else
		{
			_nextLvl.Opened = true;
			Save();
		}
    }

    public void SaveBatteries(int batteries)
    {
        Level _lvl = null;
        foreach (Level level in Levels)
        {
            if (CurrentLevel.LevelID == level.LevelID)
                _lvl = level;
        }
        if (_lvl == null)
        {
            return;
        }
        else
        {
            // Only a higher count is kept and written: stored 2 and new 3 stores 3, while new 1
            // leaves 2 and skips the save.
            if (_lvl.Batteries < batteries)
            {
                _lvl.Batteries = batteries;
                Save();
            }
        }
    }

    public Level FindLevelByID(int id)
    {
        Level lvl = null;
        foreach (Level level in Levels)
        {
            if (id == level.LevelID)
                lvl = level;
        }
        if (lvl == null)
        {
            return null;
        }
        else
        {
            return lvl;
        }
    }
}

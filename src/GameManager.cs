/*
 * Loads and saves the whole GameState to a binary file in persistent storage. The first load in a
 * session builds defaults: sound on, and a single level 1 that is also the current level. A save
 * file, if one exists, then replaces the whole instance.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public static class GameManager{

	public static void Load(){
		if(GameState.Instance == null){
			GameState.Instance = new GameState();
			GameState.Levels = new List<LevelInfo>();
			GameState.Sounds = true;
			var level = new LevelInfo();
			level.LevelId = 1;
			GameState.Levels.Add(level);
			GameState.Current = level;
		}
		// When no file exists, the defaults are written straight away, so later loads find a save.
		if(File.Exists(Application.persistentDataPath + "/Saves.ax")){
			BinaryFormatter bf = new BinaryFormatter();
			using (FileStream file = File.Open(Application.persistentDataPath + "/Saves.ax",FileMode.Open)){
				Debug.Log(Application.persistentDataPath + "/Saves.ax");
				GameState.Instance = (GameState) bf.Deserialize(file);
			}
		}else{
			Save();
		}
	}

	public static void Save(){
		BinaryFormatter bf = new BinaryFormatter();
		// File.Create overwrites any earlier save completely.
		FileStream file = File.Create(Application.persistentDataPath + "/Saves.ax");
		bf.Serialize(file,GameState.Instance);
		file.Close();
	}
}

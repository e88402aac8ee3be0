/*
 * Keeps level progress and settings behind static properties that forward to the single Instance,
 * which must be assigned before any of them is read or written.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[System.Serializable]
public class GameState {

	private List<LevelInfo> SavedLevels;
	private LevelInfo current; 
	private bool sounds;

	private int blood;
	private DateTime time;
	public static GameState Instance {get;set;}


	public static LevelInfo Current
	{
		get{ return Instance.current;}
		set{Instance.current = value;}
	}

	public static int Blood
	{
		get{ return Instance.blood;}
		set{ Instance.blood = value;}
	}

	public static System.DateTime Time
	{
		get{ return Instance.time;}
		set{ Instance.time = value;}
	}

	public static List<LevelInfo> Levels
	{
		get{return Instance.SavedLevels;}
		set{Instance.SavedLevels = value;}
	}

	public static bool Sounds
	{
		get{ return Instance.sounds;}
		set{ Instance.sounds = value;}

	}

	public static LevelInfo getLevel(int id)
	{
		foreach (LevelInfo level in Levels) 
		{
			if (level.LevelId == id) 
			{
				return level;
			}
		}
		return null;
	}

	public static void OpenNextLevel()
	{
		// Adds the following level only once: with current 2 and levels 1 and 2, level 3 is added,
		// and a repeat call does nothing.
		if (getLevel (Current.LevelId + 1) != null)
			return;
		LevelInfo li = new LevelInfo ();
		li.LevelId = Current.LevelId + 1;
		Levels.Add (li);

	}
}

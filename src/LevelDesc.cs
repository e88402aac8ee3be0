/*
 * Describes a level: ID and scene name are fixed by the constructor, while battery count and
 * opened flag change as the player progresses.
 */
using UnityEngine;


[System.Serializable]
public class Level {
	public Level(int lvlID, string sceneName)
	{
		LevelID = lvlID;
		SceneName = sceneName;
	}
	public int LevelID {get;private set;}
	public int Batteries { get; set; }
	public string SceneName { get; private set; }
    public bool Opened { get; set; }
}
[System.Serializable]
public class LevelInfo
{
    public LevelInfo()
    {

    }
    public int LevelId { get; set; }
    public int Batteries { get; set; }

}

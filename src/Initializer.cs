/*
 * Loads saved game data and creates one persistent Core object on the first scene load, then shows
 * the blood value as an image fill.
 */
using UnityEngine;
using UnityEngine.UI;

public class Initializer : MonoBehaviour {

	public GameObject Core;
    public Image blood;
    void Awake()
    {
        if (!GameObject.Find("Core"))
        {
            new GameData().Load();
            GameObject core = Instantiate(Core);
            // The fixed name lets the Find check above skip creating a duplicate on later scene
            // loads.
            core.name = "Core";
            DontDestroyOnLoad(core);
        }
    }

    private void Start()
    {
        // The value is divided by 100 to get the fill fraction, so 40 becomes 0.4.
        blood.fillAmount = GameData.Instance.BloodValue / 100f;
    }
}

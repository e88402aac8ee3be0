/*
 * Stores the chosen control scheme as an integer in GameData and returns to the Menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class InputTypeChanger : MonoBehaviour 
{	
	void Start () 
    {
	}

    public void onInputSelected(int type)
    {
        GameData.Instance.InputType = type;
        SceneManager.LoadScene("Menu");
    }
}

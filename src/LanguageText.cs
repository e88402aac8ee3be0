/*
 * Shows the Russian text on Russian, Belarusian or Ukrainian systems and the English text
 * elsewhere, in the Text component on the same object.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageText : MonoBehaviour {

	public string ruText;
	public string enText;

	private Text textComponent;
	// Use this for initialization
	void Awake () {
		ruText = ManageText (ruText);
		enText = ManageText (enText);

		textComponent = GetComponent<Text> ();
		switch(Application.systemLanguage)
		{
		case SystemLanguage.Russian:
			textComponent.text = ruText; break;
		case SystemLanguage.Belarusian:
			textComponent.text = ruText; break;
		case SystemLanguage.Ukrainian:
			textComponent.text = ruText; break;
		default:
			textComponent.text = enText; break;
		}

	}

	private string ManageText(string InText)
	{
		// Turns each two-character backslash-n into a real line break, one per recursive call,
		// until none remain.
		int ind = InText.IndexOf ("\\n");
		if(ind < 0) return InText;
		InText = InText.Remove (ind,2);
		InText = InText.Insert (ind, "\n");
		return ManageText (InText);

	}

}

using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TimerText : MonoBehaviour
{

    Text text;
    // Use this for initialization
    void Start()
    {
        text = GetComponent<Text>();
        // Both values start at the saved BloodValue, so GameData.Instance must already be set
        // before Start.
        blood = GameData.Instance.BloodValue;
        lastBlood = GameData.Instance.BloodValue;
    }

    public float blood;
    float lastBlood;

    // Update is called once per frame
    void Update()
    {

    }
}

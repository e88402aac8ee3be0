using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class Blood : MonoBehaviour
{

    private void Start()
    {
        // BloodValue is read as a percentage, so 75 gives a fill of 0.75.
        GetComponent<Image>().fillAmount = GameData.Instance.BloodValue / 100f;
        // The bar follows the blood value each time the game reports it below or back above zero.
        EventAggregator.BloodNegatived.Subscribe(onBloodSteped);
        EventAggregator.BloodPositived.Subscribe(onBloodSteped);
    }

    private void onBloodSteped (GameObject g)
    {
        // Tweens the fill from its current value to the new percentage over one second.
        DOTween.To(() => GetComponent<Image>().fillAmount,
                   x => GetComponent<Image>().fillAmount = x,
                   GameData.Instance.BloodValue / 100f, 1);
    }

}

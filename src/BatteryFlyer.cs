/*
 * Makes a battery pickup bob forever, easing down 0.25 units and back over 0.5 seconds each way.
 * When the player touches it, it adds one to the shared battery count and deactivates itself
 * rather than being destroyed, so ManagerController.Restore can bring it back.
 */
using DG.Tweening;
using UnityEngine;

public class BatteryFlyer : MonoBehaviour
{
    void Start()
    {
        DOTween.Sequence().Append(transform.DOLocalMoveY(transform.position.y - 0.25f, 0.5f).SetEase(Ease.InOutSine))
            .Append(transform.DOLocalMoveY(transform.position.y, 0.5f).SetEase(Ease.InOutSine)).SetLoops(-1).Play();
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag != "Player")
            return;
        ManagerController.Instance.BatteryCount++;

        gameObject.SetActive(false);
    }
}

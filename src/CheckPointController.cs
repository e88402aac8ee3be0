/*
 * Runs a one-shot checkpoint. The first time a living player enters it, it plays its sound and
 * collect animation, moves the shared respawn point here, and records this checkpoint's side for
 * the player.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class CheckPointController : MonoBehaviour
{

    public int Side;
    public Transform respawnPoint;

    bool wasChecked;
    SkeletonAnimation skeletonAnimation;

    void Start()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.state.SetAnimation(0, "Opened", true);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player" && !wasChecked && !PlayerController.Dead)
        {
            GetComponent<AudioSource>().Play();
            // The battery and key snapshot is taken here, so a later ManagerController.Restore
            // rolls back to the state at this checkpoint.
            ManagerController.Instance.Save();
            skeletonAnimation.state.SetAnimation(1, "Collect", false);
            respawnPoint.position = transform.position;
            PlayerController.Side = Side;
            wasChecked = true;
            EventAggregator.CheckpointCollided.Publish(gameObject);

        }
    }
}

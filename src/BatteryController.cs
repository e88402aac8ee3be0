/*
 * A bobbing battery pickup: on a player trigger it beeps, hides its sprite and collider, and
 * publishes BatteryCollided. A respawn restores it, unless a checkpoint was touched while it was
 * collected. That checkpoint sets CollectedForever, so later respawns leave it gone.
 */
using UnityEngine;
using DG.Tweening;

public class BatteryController : MonoBehaviour
{
    private AudioSource bipSound;
    private SpriteRenderer render;
    private new BoxCollider2D collider;

    public bool Collected;
    public bool CollectedForever;

    private void Awake()
    {
        collider = GetComponent<BoxCollider2D>();
        render = GetComponent<SpriteRenderer>();
        bipSound = GetComponent<AudioSource>();
    }

    void Start()
    {

        EventAggregator.CharacterRespawned.Subscribe(onPlayerRespawn);
        EventAggregator.CheckpointCollided.Subscribe(onCheckpointCollided);

        // Bobs 0.25 units down and back, 0.5 s each way, looping forever.
        DOTween.Sequence().Append(transform.DOLocalMoveY(transform.position.y - 0.25f, 0.5f).SetEase(Ease.InOutSine))
                          .Append(transform.DOLocalMoveY(transform.position.y, 0.5f).SetEase(Ease.InOutSine))
                          .SetLoops(-1)
                          .Play();
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Ignores anything not tagged "Player", and ignores repeat entries once the battery is
        // collected.
        if (coll.gameObject.tag != "Player" || Collected)
        {
            return;
        }
        
        bipSound.Play();

        render.enabled = false;
        collider.enabled = false;

        Collected = true;

        EventAggregator.BatteryCollided.Publish(gameObject);
    }

    private void onPlayerRespawn(GameObject gObject)
    {
        if (CollectedForever)
        {
            return;
        }

        Collected = false;
        render.enabled = true;
        collider.enabled = true;
    }

    private void onCheckpointCollided(GameObject gObject)
    {
        // Only batteries already taken when a checkpoint is touched become permanent.
        if (Collected)
        {
                CollectedForever = true;
        }
    }
}

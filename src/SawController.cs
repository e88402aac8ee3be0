/*
 * Spins the saw endlessly with DOTween and, if enabled, moves it back and forth, playing its sound
 * when the player hits it.
 */
using UnityEngine;
using DG.Tweening;

public class SawController : MonoBehaviour {

    public Transform MoveTo;
    AudioSource sound;
    public bool NeedInMoving;

    public float MoveToTime = 5f;
    void Awake()
    {
        sound = GetComponent<AudioSource>();
    }

	void Start ()
    {
        DOTween.Sequence()
            .Append(transform.DORotate(new Vector3(0, 0, -180f), 0.25f))
            .Append(transform.DORotate(new Vector3(0, 0, -360f), 0.25f))
            .SetLoops(-1)
            .Play();
        if (NeedInMoving && MoveTo != null)
        {
            // Goes linearly to MoveTo and back to the start position, captured when the sequence
            // is built, taking MoveToTime each way.
            DOTween.Sequence()
                .Append(transform.DOMove(MoveTo.position, MoveToTime).SetEase(Ease.Linear))
                .Append(transform.DOMove(transform.position, MoveToTime).SetEase(Ease.Linear))
                .SetLoops(-1)
                .Play();
        }
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player")
            sound.Play();
    }
}

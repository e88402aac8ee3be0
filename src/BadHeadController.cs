/*
 * Patrols between the start position and MoveTo in an endlessly looping DOTween sequence,
 * mirroring the object at each end. Spine track 1 carries the fly animation and track 2 the state
 * animation, and each setter skips a name that is already playing. With RunOnDetection, every
 * physics step casts a ray toward the facing side. A hit on a collider tagged like the player
 * doubles the sequence speed and switches to the fast animations. Complete, at the end of each
 * leg, restores speed 1 and the normal animations.
 */
using UnityEngine;
using DG.Tweening;
using Spine.Unity;

public class BadHeadController : MonoBehaviour
{
    public Transform MoveTo;
    public float MoveToTime;

    private Sequence sq;
    private SkeletonAnimation skeletonAnimation;

    private float maxDistance;
    private GameObject target;

    public LayerMask WhatCollide;
    public bool RunOnDetection;
    private bool detected = false;

    private string current = string.Empty;
    private string currentFly = string.Empty;

    private void Awake()
    {
        target = GameObject.FindWithTag("Player");
    }

    private void Start ()
    {
        // Patrol length, which also caps the ray: with MoveTo 5 units away and the player 8 away,
        // the ray is 5 long.
        maxDistance = Vector2.Distance(transform.position, MoveTo.position);

        // The second leg returns to the position captured now, which is the start, and Complete
        // runs after each leg.
        sq = DOTween.Sequence().Append(transform.DOMove(MoveTo.position, MoveToTime).SetEase(Ease.InOutSine).OnComplete(Complete))
                               .Append(transform.DOMove(transform.position, MoveToTime).SetEase(Ease.InOutSine).OnComplete(Complete))
                               .SetLoops(-1)
                               .Play();
        
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        // Because currentFly starts empty, "Flying" below replaces this "Stand" on track 1 at
        // once.
        skeletonAnimation.state.SetAnimation(1, "Stand", true);
        if (!RunOnDetection)
        {
            SetAnimation("Sleep", true);
        }
        else
        {
            SetAnimation("Loosed", true);
        }

        SetFlyAnimation("Flying", true);
    }

    void FixedUpdate ()
    {

        if (RunOnDetection)
        {
            float dist = Vector2.Distance(transform.position, target.transform.position);

            dist = dist > maxDistance ? maxDistance : dist;
            
            // TransformVector includes the mirrored localScale.x, so the ray points to whichever
            // side the object faces.
            RaycastHit2D hit = Physics2D.Raycast(transform.position, transform.TransformVector(Vector2.right), dist, WhatCollide);


            if (hit.collider != null && hit.collider.tag == target.tag)
            {
                detected = true;
            } else
            {
                detected = false;
            }
        }


        if (detected)
        {
            // This is reapplied on every detected step, so Complete's reset to speed 1 holds only
            // once detection stops.
            sq.timeScale = 2;
            SetFlyAnimation("FastFlying", true);
            SetAnimation("Detected", true);
        }
    }

    public void SetAnimation(string name, bool loop)
    {
        if (current == name)
        {
            return;
        }

        skeletonAnimation.state.SetAnimation(2, name, loop);
        current = name;
    }

    public void SetFlyAnimation(string name, bool loop)
    {
        if (currentFly == name)
        {
            return;
        }

        skeletonAnimation.state.SetAnimation(1, name, loop);
        currentFly = name;

        // Thanks to the early return, the sound starts only on the switch into "FastFlying", not
        // on every step.
        if (name == "FastFlying")
        {
            GetComponent<AudioSource>().Play();
        }
    }

    private void Complete()
    {
        sq.timeScale = 1;

        if (RunOnDetection)
        {
            SetAnimation("Loosed", true);
        }

        SetFlyAnimation("Flying", true);

        // Mirrors the facing for the next leg; y and z are forced to 1.
        transform.localScale = new Vector3(-transform.localScale.x, 1, 1);
    }
}

/*
 * Turret that aims at and fires on the Player-tagged object whenever no ground collider blocks the
 * line between them. Each frame, Update tests line of sight and rotates toward the target or back
 * to rest. It also drives two Spine animation tracks (track 0 for open/close, track 1 for signal
 * and firing) and counts down to the next shot. CharacterDied and CharacterRespawned toggle dead,
 * which makes the turret act as if the target were unseen.
 */
using UnityEngine;
using Spine.Unity;
using DG.Tweening;

public class TurretController : MonoBehaviour {

    private GameObject target;
    public GameObject Shot;
    public bool detected;
    public float TimeBetweenShots;
    public LayerMask WhatIsGround;
    public float Dump;
    /// <summary>
    /// Seconds until the next shot; it is reset to 1.5 whenever sight is lost.
    /// </summary>
    private float CurrentTime;

    private SkeletonAnimation skeletonAnimation;

    private AudioSource shotSound;
    private AudioSource targetSound;
    private AudioSource untargetSound;

    private string current = "Close";
    /// <summary>
    /// Lockout in seconds on track-0 changes; it starts at 0.5, so no open/close switch happens in
    /// the first half second.
    /// </summary>
    private float Delay = 0.5f;

    private string currentSignal = string.Empty;

    private bool dead;

    void Awake()
    {
        target = GameObject.FindWithTag("Player");
        skeletonAnimation = GetComponent<SkeletonAnimation>();    
    }
	
	void Start () 
	{
        EventAggregator.CharacterDied.Subscribe(onPlayerDied);
        EventAggregator.CharacterRespawned.Subscribe(onPlayerRespawn);
        CurrentTime = 1.5f;
        var audioSources = GetComponents<AudioSource>();
        // Expects at least three AudioSources on this object, used in component order: shot,
        // target gained, target lost.
        shotSound = audioSources[0];
        targetSound = audioSources[1];
        untargetSound = audioSources[2];

        SetSignalAnimation("Loosed", true);
	}
	
	void Update ()
    {
        Vector3 tempTarget = target.transform.position;
        // Aims 0.5 units above the target's pivot.
        tempTarget.y += 0.5f;
        float distance = Vector2.Distance(transform.position, tempTarget);
        // The target counts as seen when a ray exactly as long as the distance to it hits nothing
        // on WhatIsGround.
        detected = !Physics2D.Raycast(transform.position, tempTarget - transform.position, distance, WhatIsGround);

        CurrentTime -= Time.deltaTime;

        Delay -= Time.deltaTime;
        if (detected && !dead)
        {
            Vector3 direction = tempTarget - transform.position;
            float angleDegree = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            Quaternion rotation = Quaternion.AngleAxis(angleDegree, Vector3.forward);
            // Slerp by deltaTime * Dump eases toward the aim angle instead of snapping; returning
            // to rest uses a third of that rate.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Dump);

            SetSignalAnimation("Detected", true);
            SetAnimation("Open", false);
        }
        else
        {
            Quaternion rotation = Quaternion.identity;
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * Dump/3);
            SetSignalAnimation("Loosed", true);
            SetAnimation("Close", false);
            // Resetting and returning here means the countdown only runs while the target is seen,
            // so the first shot comes 1.5 seconds after it is spotted.
            CurrentTime = 1.5f;
            return;
        }

        if (CurrentTime < 0) 
        {
            shotSound.Play();
            CameraController.Instance.Shake(0.2f, 0.15f);
            // Fire is set directly on track 1, leaving currentSignal unchanged.
            skeletonAnimation.state.SetAnimation(1, "Fire", false);
            CurrentTime = TimeBetweenShots;
            // The projectile spawns at the turret's position with its current rotation.
            Instantiate(Shot, transform.position, transform.rotation);
        }
    }

    public void SetSignalAnimation(string name, bool loop)
    {
        // Skips setting the same track-1 animation again each frame, which would restart it.
        if (currentSignal == name)
            return;

        skeletonAnimation.state.SetAnimation(1, name, loop);
        currentSignal = name;
    }

    public void SetAnimation(string name, bool loop)
    {
        // The change is skipped for the same name or while the lockout is active; each accepted
        // change plays the target or untarget sound.
        if (current == name || Delay > 0)
            return;

        skeletonAnimation.state.SetAnimation(0, name, loop);
        current = name;
        Delay = 0.5f;

        if (name == "Open")
            targetSound.Play();
        else

            untargetSound.Play();
    }

    public void onPlayerDied(GameObject gObject)
    {
        dead = true;
    }

    public void onPlayerRespawn(GameObject gObject)
    {
        dead = false;
    }
}

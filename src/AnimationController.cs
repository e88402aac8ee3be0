/*
 * Chooses the player's Spine animation on each physics step from the CharacterController's ground
 * and wall flags, velocity and direction, and plays matching sounds through PlayerSounds. "OnJump"
 * messages only set flags, and FixedUpdate turns them into jump animations on the next step. Died
 * and respawned events toggle the dead flag, which mutes sounds without stopping animation
 * changes.
 */
using UnityEngine;
using Spine.Unity;

[RequireComponent(typeof(SkeletonAnimation))]
[RequireComponent(typeof(CharacterController))]

public class AnimationController : MonoBehaviour
{

    private CharacterController controller;
    private SkeletonAnimation anim;

    public Sounds PlayerSounds;

    public bool jump;
    public bool wallJump;

	/// <summary>
	/// Name of the last animation set on track 0; SetAnimation compares against it to skip
	/// restarts.
	/// </summary>
	private string animState;

    private bool dead;

	private void Awake()
	{
		Messenger.Register("OnJump", OnJump);

        controller = GetComponent<CharacterController>();
		anim = GetComponent<SkeletonAnimation>();
    }

    private void Start()
	{
        // Spine "Step" events from the animation timeline become footstep sounds, except after
        // death.
        anim.state.Event += StateOnEvent;

        EventAggregator.CharacterRespawned.Subscribe(onRespawn);
        EventAggregator.CharacterDied.Subscribe(onDied);

        animState = "StopRun";
	}

    void StateOnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "Step" && !dead)
        {
            PlayerSounds.Step();
        }

    }

    private void FixedUpdate()
	{
		// Rising in the air changes nothing here, so a Jump animation keeps playing until the body
		// starts to fall.
		if ((controller.Wall && !controller.Ground) && controller.Velocity.y < 0)
		{
			SetAnimation("Slide", true);
		} else if (!controller.Ground && controller.Velocity.y < 0)
		{
			SetAnimation("Fall", true);
		}

		// The ground checks run after the air checks, so they win within one step. For example, at
		// Velocity.x 1 with Direction 1 and animState "StopRun", the result is "Run"; with
		// Direction 0 and speed 2, it is a non-looping "StopRun".
		if (controller.Ground && (controller.Velocity.y < 0.1f))
		{
			if ((Mathf.Abs(controller.Velocity.x) > 3) || (animState == "StopRun" && controller.Direction != 0))
			{
				SetAnimation("Run", true);
			} else
			{
				if ((controller.Direction == 0) && (Mathf.Abs(controller.Velocity.x) < 3))
				{
					SetAnimation("StopRun", false);
				} else if (controller.Wall)
				{
					SetAnimation("WallStand", true);
				}
			}
		}

        if (dead)
        {
            return;
        }

        // Jump animations are set last so they override whatever the ground checks chose this
        // step.
        if (jump)
        {
            jump = false;
            SetAnimation("Jump", false);
        }
		else if (wallJump)
		{
			wallJump = false;
			SetAnimation("WallJump", false);
		}

	}

	[Messenger.Handler("OnJump")]
	void OnJump(object[] args)
	{
		if (controller.Ground)
		{
			jump = true;
		} else if (controller.Wall)
		{
			wallJump = true;
		}
	}

	public void SetAnimation(string animationName, bool loop)
	{
        // "WallJump" is exempt so that chained wall jumps restart the animation and the sound.
        if (animState == animationName && animState != "WallJump")
        {
            return;
        }

        anim.state.SetAnimation(0, animationName, loop);
        animState = animationName;

        if (dead)
        {
            return;
        }

        if (animState == "Jump" || animState == "WallJump")
        {
            PlayerSounds.Jump();
        }

        if (animState == "Slide")
        {
            PlayerSounds.StartSlide();
        } else
        {
            PlayerSounds.StopSlide();
        }
    }

    // Обработка события смерти персонажа
    private void onDied(GameObject g)
    {
        // Запись текущего состояния
        dead = true;
        PlayerSounds.StopSlide();
    }

    // Обработка события воскрешения персонажа
    private void onRespawn(GameObject g)
    {
        dead = false;
        // "Stand" plays, but animState becomes "StopRun" so that the first grounded step with
        // input switches to "Run".
        SetAnimation("Stand", true);
        animState = "StopRun";
    }
}

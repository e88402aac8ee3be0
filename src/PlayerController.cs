/*
 * Drives a 2D runner character. FixedUpdate sets horizontal speed from side and holds a slow slide
 * against walls. A pointer press first starts the run, then jumps, wall-jumps or respawns, and
 * Update chooses Spine animations from contacts and velocity. Dying hides the body, scatters
 * copies of the parts, shakes the camera and makes it follow the head; Respawn reverses this.
 * Dead, Side and DieCount are static.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class PlayerController : MonoBehaviour {

	public float speedForce;
	public float jumpForce;
	public float slideForce;
    public static int Side = 1;

	public Transform groundCheck;
	public Transform rightCheck;
	public Transform leftCheck;
	public GameObject[] parts;
    public Transform RespawnPosition;
	
	public LayerMask whatIsGround;
	public LayerMask whatIsEnemy;

	Rigidbody2D rb2D;
	bool grounded;
	bool right;
	bool left;

	public int side;
	SkeletonAnimation SkeletonAnimation;
	CircleCollider2D cr;
	public CameraController CamController;
	ParticleSystem bloodParticle;

	bool run;

    public string current;

    public static bool Dead { get; set; }

    public static int DieCount { get; set; }

    AudioSource die;
    AudioSource objInit;
    AudioSource step;
    AudioSource slide;
    AudioSource jump;
    void Awake()
    {
        // Static Side keeps the inspector's direction, so Respawn can restore it after Start sets
        // side to 0.
        Side = side;
        Dead = false;
        DieCount = 0;
    }

	void Start () {
        // At least five AudioSources are expected, in the order die, trigger, step, slide and
        // jump; with fewer, indexing throws.
        AudioSource[] sources = GetComponents<AudioSource>();
        die = sources[0];
        objInit = sources[1];
        step = sources[2];
        slide = sources[3];
        jump = sources[4];
		rb2D = GetComponent<Rigidbody2D>();
		cr = GetComponent<CircleCollider2D>();
		bloodParticle = GetComponent<ParticleSystem>();
		SkeletonAnimation = GetComponent<SkeletonAnimation>();
        for (int i = 0; i<parts.Length; i++)
        {
            // Each prefab reference is replaced by a hidden scene copy that Die reuses.
            parts[i] = Instantiate(parts[i]);
            parts[i].SetActive(false);
        }
		SetAnimation("Stand", true);
		// With side at 0 there is no horizontal velocity until the first press.
		side = 0;
        SkeletonAnimation.state.Event += StateOnEvent;
	}

    void StateOnEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (e.Data.Name == "Step" && !Dead)
        {
            step.Play();
        }
    }

	void FixedUpdate () {
		grounded = Physics2D.OverlapCircle(groundCheck.position, 0.05f, whatIsGround);
		right = Physics2D.OverlapCircle(rightCheck.position, 0.1f, whatIsGround);
		left = Physics2D.OverlapCircle(leftCheck.position, 0.1f, whatIsGround);
		cr.enabled = grounded;

		Vector2 forceMove;
		forceMove = new Vector2();
		forceMove.x = side * speedForce;
		// When the character touches a wall in the air and is not rising, vertical speed is set to
		// slideForce each step, so gravity does not build up.
		if((right || left) && !grounded && rb2D.velocity.y < 0.1f)
			forceMove.y = slideForce;
		else
			forceMove.y = rb2D.velocity.y;
		rb2D.velocity = forceMove;

    }

	public void onPointerDown(){
		if(!run){
			// The first press takes its direction from the facing: a positive x scale runs right.
			side = transform.localScale.x > 0 ? 1 : -1;
			SetAnimation("Run", true);
			SkeletonAnimation.transform.localScale = new Vector3(side, 1, 1);
			run = true;
			return;
		}
		if(!Dead){
			if(grounded){
				SetAnimation("Jump", false);
				rb2D.velocity = new Vector2(rb2D.velocity.x, jumpForce);
			}else if(right || left){
				SetAnimation("WallJump", false);
				// With side 1 this gives velocity (-jumpForce, jumpForce) and flips side to -1.
				rb2D.velocity = new Vector2(- side * jumpForce, jumpForce);
				side = - side;
			}
		}else {
			Respawn();
		}
	}

    void Update()
    {
        if (Time.timeScale == 0)
            return;
        
        if (!run) return;
		if((right || left) && !grounded && rb2D.velocity.y < 1f){
            SetAnimation("Slide", true);
		}else if(!grounded && rb2D.velocity.y < 0){
            SetAnimation("Fall", true);
		}

		if(grounded)
			if(rb2D.velocity.y < 0.1f){
				if(right || left)
					SetAnimation("WallStand", true);
				else
					SetAnimation("Run", true);
				
			}

		if(run){
			SkeletonAnimation.transform.localScale = new Vector3(side, 1, 1);
		}
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag == "Saw" && !Dead)
        {
            coll.gameObject.GetComponent<AudioSource>().Play();
            Die();
        }

        if(coll.gameObject.tag == "Enemy")
        {
            if (Dead) return;
            Die();
        }
    }

	public void SetAnimation(string name, bool loop){
        // A repeated name is ignored, except WallJump, so that back-to-back wall jumps replay the
        // animation and its sound.
        if (current == name && current != "WallJump") return;
        SkeletonAnimation.state.SetAnimation(0, name, loop);
        if (name == "Jump" || name == "WallJump")
        {
            if(!Dead)
            jump.Play();
        }
        if (name == "Run" && !Dead)
        {
            step.Play();
        }
        // Any animation other than Slide stops the slide loop.
        if (name == "Slide" && !Dead)
        {
            slide.Play();
        }
        else
        {
            slide.Stop();
        }
        current = name;
	}

    void Die()
    {
        DieCount++;
        die.Play();
        CameraController.Instance.Shake(0.35f, 0.35f);
        bloodParticle.Play();
        GetComponent<MeshRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        Dead = true;
        foreach (GameObject p in parts)
        {
            p.SetActive(true);
            p.transform.position = this.transform.position;
            // The integer Random.Range returns 2 or 3, so the parts fly off at two or three times
            // the body's speed.
            p.GetComponent<Rigidbody2D>().velocity = rb2D.velocity * Random.Range(2, 4);
            if(p.tag == "Head")
                CamController.setTarget(p.transform);
        }

        // A squared speed above 3 means a speed above about 1.73.
        if(rb2D.velocity.sqrMagnitude > 3 && !Screenshot.shoted)
        {
            Screenshot.Shot();
        }
        EventAggregator.CharacterDied.Publish(gameObject);
    }

    public void Respawn()
    {
        foreach (GameObject p in parts)
        {
            p.SetActive(false);
        }
        ManagerController.Instance.Restore();
        bloodParticle.Stop();
        this.transform.position = new Vector3(RespawnPosition.position.x, RespawnPosition.position.y, this.transform.position.z);
        side = Side;
        CamController.setTarget(this.transform);
        GetComponent<MeshRenderer>().enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
        Dead = false;
        EventAggregator.CharacterRespawned.Publish(gameObject);
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Bip")
        {
            objInit.Play();
        }
         
    }
}

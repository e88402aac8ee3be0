/*
 * Moves the player's Rigidbody2D from "OnMove" and "OnJump" messages and from Ground and Wall
 * flags that only OnGround and OnWall change. Each physics step clamps horizontal speed to
 * VelocityRun and damps it on the ground when no direction is held. It then pushes with
 * runAcceleration or flyAcceleration and caps downward wall sliding at VelocitySlice. The result
 * is written back and exposed as Velocity. LateUpdate mirrors the sprite by horizontal velocity,
 * and jumps set velocity directly.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour
{

    public float VelocityRun;
    public float VelocityJump;

    public float VelocityWallJumpX;
    public float VelocityWallJumpY;

    public float VelocitySlice;

    public LayerMask WhatIsGround;

    public int Direction { get; set; }

    public Vector2 Velocity { get; private set; }

    public bool Ground { get; private set; }
    public bool Wall { get; private set; }

    private Rigidbody2D _rb2D;

    public ParticleSystem GroundParticle;
    public ParticleSystem WallParticle;

    public float runAcceleration = 40;
    public float flyAcceleration = 10;
    public float dump = 0.92f;

    private void Awake()
    {
        _rb2D = GetComponent<Rigidbody2D>();
    }

    private void Start()
    {
        Messenger.RegisterAll(this);

        // Starts Direction at 0 through the same handler that input uses.
        Messenger.Invoke("OnMove", 0);
    }

    private void FixedUpdate()
    {
        Vector2 velocity = new Vector2();


        if (Ground)
        {
            if (Direction != 0)
            {
                velocity.x = _rb2D.velocity.x;
            } else
            {
                // With no input on the ground, speed decays geometrically: 10, 9.2, 8.46 at dump
                // 0.92.
                velocity.x = _rb2D.velocity.x * dump;
            }
            
            // Example: with VelocityRun 8, a speed of 9.5 becomes 8; the same clamp applies in the
            // air.
            if (velocity.x > VelocityRun)
            {
               velocity.x = VelocityRun;
            }

            if (velocity.x < -VelocityRun)
            {
                velocity.x = -VelocityRun;
            }

            if (Direction == 1)
            {
                _rb2D.AddForce(new Vector2(runAcceleration, 0));
            }

            if (Direction == -1)
            {
                _rb2D.AddForce(new Vector2(-runAcceleration, 0));
            }
        }
        else
        {
            velocity.x = _rb2D.velocity.x;


            if (velocity.x > VelocityRun)
            {
                velocity.x = VelocityRun;
            }

            if (velocity.x < -VelocityRun)
            {
                velocity.x = -VelocityRun;
            }

            if (Direction == 1)
            {
                _rb2D.AddForce(new Vector2(flyAcceleration, 0));
            }

            if (Direction == -1)
            {
                _rb2D.AddForce(new Vector2(-flyAcceleration, 0));
            }
        }

        if (Wall && !Ground)
        {
            // Falling faster than 0.1 against a wall becomes a constant -VelocitySlice, while
            // upward motion is kept.
            if (_rb2D.velocity.y < -0.1f)
            {
                velocity.y = -VelocitySlice;
            }
            else
            {
                velocity.y = _rb2D.velocity.y;
            }
        }
        else
        {
            velocity.y = _rb2D.velocity.y;
        }

        _rb2D.velocity = velocity;
        Velocity = velocity;
    }

    private void LateUpdate()
    {
        // Faces 1 or -1 when horizontal speed exceeds 0.01 and keeps the last facing otherwise.
        // This can undo OnMove's flip while the body still moves the other way.
        transform.localScale = new Vector3(_rb2D.velocity.x > 0.01f ? 1 : _rb2D.velocity.x < -0.01f ? -1 : transform.localScale.x, 1, 1);
    }

    [Messenger.Handler("OnMove")]
    private void OnMove(object[] args)
    {
        // Проверка на возможность движения
        if (Time.timeScale == 0f)
        {
            return;
        }

        // args[0] must be a boxed int. While the game is paused, Direction keeps its previous
        // value.
        Direction = (int)args[0];

        // Если кнопка не нажата, двигаться не нужно
        if (Direction == 0)
        {
            return;
        }

        Vector3 theScale = transform.localScale;
        theScale.x = Direction * Mathf.Abs(theScale.x);
        transform.localScale = theScale;

    }

    [Messenger.Handler("OnJump")]
    private void OnJump(object[] args)
    {
        // Прыжок при нахождение на платформе
        if (Ground)
        {
            // A ground jump keeps the horizontal speed and replaces only the vertical one.
            _rb2D.velocity = new Vector2(_rb2D.velocity.x, VelocityJump);
        }

        // Прыжок при нахождении об стену
        else if (Wall)
        {
            WallParticle.Play();

            Vector3 theScale = transform.localScale;

            // The jump goes toward the new facing: after leaving a right wall with scale 1, x is
            // -0.5 × VelocityWallJumpX.
            theScale.x = -theScale.x;

            transform.localScale = theScale;

            _rb2D.velocity = new Vector2(VelocityWallJumpX * ((theScale.x > 0) ? .5f : -.5f), VelocityWallJumpY);
        }
    }

    public void OnGround(bool ground)
    {
        Ground = ground;
    }

    public void OnWall(bool wall)
    {
        Wall = wall;
    }


    // Обработка столкновений
    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Only Ground-layer hits count. Dust appears when the first contact faces up and the last
        // step fell faster than 1.
        if (LayerMask.LayerToName(coll.gameObject.layer) != "Ground")
        { return; }

        if (coll.contacts[0].normal.y > 0)
        {
            if (Velocity.y < -1)
            {
                GroundParticle.Play();
            }
        }
    }

}

/*
 * Runs the cat form. Entering copies a collider template and starts a dash that flies level with
 * gravity off until dashLength is covered or a wall is met, then restores gravity and lands. After
 * the dash, FixedExecute walks left and right, and the druid returns once the dash input has been
 * released and the feet touch a platform layer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterControllerCat : CharacterControllerState
{
    public float moveSpeed = 5.0f;
    public float dashSpeed = 10.0f;
    public float dashLength = 5f;
    public LayerMask boxCastLayers;

    /// <summary>
    /// Its size and offset are copied onto the body's collider when the state is entered.
    /// </summary>
    public BoxCollider2D colliderSize;

    private bool isDashing = false;
    private bool isReleased = false;

    private float origGravityScale;
    private Rigidbody2D rig;
    private BoxCollider2D col;

    public void OnDashRelease()
    {
        if (enabled)
        {
            isReleased = true;
        }
    }

    override public void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();

        // Saved before any dash zeroes gravity, so the dash can restore it.
        origGravityScale = rig.gravityScale;
        base.Start();
    }

    override public void Enter(CharacterControllerBase _owner)
    {
        base.Enter(_owner);
        owner.ChangeAnimState("Cat_Dash");

        col.size = colliderSize.size;
        col.offset = colliderSize.offset;

        isDashing = true;
        isReleased = false;
        StartCoroutine(Dash());
    }

    override public void Execute()
    {
        base.Execute();
    }

    override public void FixedExecute()
    {
        base.FixedExecute();

        //End dash finding platform
        if (!isDashing && isReleased && IsGrounded())
        {
            // This needs the dash to be over, a release since entering, and ground below; for
            // example, a release mid-dash ends the form on the first grounded step after landing.
            Debug.Log("Changed to Druid");
            owner.ChangeState(owner.stateMove);
            return;
        }

        // While dashing, the coroutine owns velocity, so walking input is ignored.
        if (!isDashing)
        {
            Vector2 tempVelocity;
            //Left and Right
            if (Mathf.Abs(owner.inputX) != 0)
            {
                owner.ChangeAnimState("Cat_Move");
                tempVelocity = rig.velocity;
                tempVelocity.x = owner.inputX * moveSpeed;
                rig.velocity = tempVelocity;
            }
            else
            {
                owner.ChangeAnimState("Cat_Idle");
                tempVelocity = rig.velocity;
                tempVelocity.x = 0;
                rig.velocity = tempVelocity;
            }
        }
    }

    override public void Exit()
    {
        base.Exit();
    }

    IEnumerator Dash()
    {
        int dashDirection = 1;
        if (owner.inputX < 0)
        {
            dashDirection = -1;
        }

        //Disable gravity during the dash
        rig.gravityScale = 0;

        //Dash until reached max length or something blocks it
        float startPos = transform.position.x;
        // The loop stops once the body is dashLength from where it started, in either direction.
        while (Mathf.Abs(startPos - transform.position.x) < dashLength)
        {
            // Velocity is set again every frame with y held at zero, so the dash stays level; for
            // example, dashSpeed 10 and dashLength 5 give about half a second when nothing blocks
            // the way.
            Vector2 tempVelocity = rig.velocity;
            tempVelocity.x = dashSpeed * dashDirection;
            tempVelocity.y = 0;
            rig.velocity = tempVelocity;
            if (IsHitWall(dashDirection))
            {
                break;
            }
            yield return null;
        }

        //Enable gravity
        rig.gravityScale = origGravityScale;

        //Land
        //Will be released at any moment if they press shift earlier
        owner.ChangeAnimState("Cat_Land");
        // Walking stays off through this 0.2-second landing pause, since isDashing is still true.
        yield return new WaitForSeconds(0.2f);
        owner.ChangeAnimState("Cat_Idle");
        isDashing = false;
    }

    private bool IsHitWall(int direction)
    {
        // Checks a thin 0.2 by 1.8 box centred on the collider's leading side, against the dash
        // layers.
        Vector2 position = col.bounds.center;
        position.x += col.bounds.extents.x * direction;
        return Physics2D.OverlapBox(position, new Vector2(0.2f, 1.8f), 0f, boxCastLayers);
    }

    private bool IsGrounded()
    {
        // Checks a 0.8 by 0.2 box centred on the collider's bottom edge, so it reaches 0.1 below
        // the feet.
        Vector2 position = col.bounds.center;
        position.y -= col.bounds.extents.y;
        return Physics2D.OverlapBox(position, new Vector2(0.8f, 0.2f), 0f, boxCastLayers);
    }
}

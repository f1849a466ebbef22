/*
 * Runs the druid's ground state. FixedExecute walks left and right with idle, move and jump
 * animations, and the jump, attack and dash inputs start the other forms. Holding jump or attack
 * with the matching relic runs a charge timer: releasing after it fires changes to the frog or
 * bear, releasing earlier does a plain jump or nothing, and every release stops the timer. Jump
 * and attack block each other while held, and entering water with the fish relic switches to the
 * fish.
 */
using System.Collections;
using System.Collections.Generic;
using Project.Utility;
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterControllerMove : CharacterControllerState
{
    public float moveSpeed = 5.0F;
    public float jumpSpeed = 10F;
    public float frogJumpChargeTime = 1f;
    public float bearAttackChargeTime = 1f;
    public float extraCastHeight = 0.01f;
    public LayerMask boxCastLayers;

    public BoxCollider2D colliderSize;

    private bool isFrogJump;
    private bool isBearAttack;
    private bool isJumping;
    private bool isAttackPressed;
    private bool isJumpPressed;

    private Rigidbody2D rig;
    private BoxCollider2D col;

    private StoppableCoroutine frogJumpTimer;
    private StoppableCoroutine bearAttackTimer;
    private StoppableCoroutine isJumpingTimer;

    public void OnJumpPress()
    {
        if (enabled && !isAttackPressed)
        {
            isJumpPressed = true;
            if (Singleton<GameMaster>.Instance.hasFrogRelic)
            {
                // The handle lets the release below stop the charge before it completes.
                frogJumpTimer = this.StartCoroutineEx(FrogJumpTimer());
                frogJumpTimer.WaitFor();
            }
        }
    }

    public void OnJumpRelease()
    {
        if (enabled && !isAttackPressed)
        {
            isJumpPressed = false;

            // Releasing in the air does no jump, but the charge is still cancelled below.
            if (IsGrounded())
            {
                //Check for frog power
                if (Singleton<GameMaster>.Instance.hasFrogRelic)
                {
                    // For example, with frogJumpChargeTime 1, releasing at 1.2 seconds turns into
                    // the frog, while releasing at 0.6 seconds jumps as the druid.
                    if (isFrogJump)
                    {
                        Debug.Log("Changed to Frog");
                        owner.ChangeState(owner.stateFrog);
                        //Frog does the jump
                    }
                    else
                    {
                        //Regular jump
                        Jump();
                    }
                }
                else
                {
                    Jump();
                }
            }

            // Stopping marks the charge finished so the timer can't set isFrogJump after the
            // release; the handle is null if no charge was ever started.
            frogJumpTimer?.Stop();
            isFrogJump = false;
        }
    }

    public void OnAttackPress()
    {
        if (enabled && !isJumpPressed)
        {
            isAttackPressed = true;
            if (Singleton<GameMaster>.Instance.hasBearRelic)
            {
                bearAttackTimer = this.StartCoroutineEx(BearAttackTimer());
                bearAttackTimer.WaitFor();
            }
        }
    }

    public void OnAttackRelease()
    {
        if (enabled && !isJumpPressed)
        {
            isAttackPressed = false;
            // Releasing before bearAttackChargeTime has passed does nothing.
            if (Singleton<GameMaster>.Instance.hasBearRelic && isBearAttack)
            {
                Debug.Log("Changed to Bear");
                owner.ChangeState(owner.stateBear);
            }

            bearAttackTimer?.Stop();
            isBearAttack = false;
        }

    }

    public void OnDashPress()
    {
        // The dash needs both other buttons up and switches at once, with no charge.
        if (enabled && !isJumpPressed && !isAttackPressed && Singleton<GameMaster>.Instance.hasCatRelic)
        {
            Debug.Log("Changed to Cat");
            owner.ChangeState(owner.stateCat);
        }
    }

    override public void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        base.Start();
    }

    override public void Enter(CharacterControllerBase _owner)
    {
        base.Enter(_owner);
        owner.ChangeAnimState("Druid_Idle");

        col.size = colliderSize.size;
        col.offset = colliderSize.offset;
    }

    override public void Execute()
    {
        base.Execute();
    }

    override public void FixedExecute()
    {
        base.FixedExecute();

        // A finished charge freezes horizontal motion until the button is released.
        if (!isFrogJump && !isBearAttack)
        {
            //Left and Right
            if (Mathf.Abs(owner.inputX) > 0.1)
            {
                //If currently jumping then don't set the animation
                if (!isJumping && IsGrounded())
                {
                    // isJumping covers the 0.2 seconds after takeoff, while the feet box may still
                    // touch ground, so the jump clip isn't replaced by walking.
                    owner.ChangeAnimState("Druid_Move");
                }
                // Input above the 0.1 dead zone sets speed directly; for example, 0.5 times a
                // moveSpeed of 5 gives 2.5.
                Vector2 tempVelocity = rig.velocity;
                tempVelocity.x = owner.inputX * moveSpeed;
                rig.velocity = tempVelocity;
            }
            else
            {
                if (!isJumping && IsGrounded())
                {
                    owner.ChangeAnimState("Druid_Idle");
                }
                Vector2 tempVelocity = rig.velocity;
                tempVelocity.x = 0;
                rig.velocity = tempVelocity;
            }
        }
        else
        {
            //Stop x motion when either is active but still gravity
            Vector2 tempVelocity = rig.velocity;
            tempVelocity.x = 0;
            rig.velocity = tempVelocity;
        }
    }

    override public void Exit()
    {
        base.Exit();
    }

    private void Jump()
    {
        isJumping = true;
        //Regular druid jump
        Vector2 tempVelocity = rig.velocity;
        // Adds to the current vertical speed rather than replacing it, and is only reached while
        // grounded.
        tempVelocity.y += jumpSpeed;
        rig.velocity = tempVelocity;
        owner.ChangeAnimState("Druid_Jump");
        isJumpingTimer = this.StartCoroutineEx(IsJumpingTimer());
        isJumpingTimer.WaitFor();
    }

    private bool IsGrounded()
    {
        Vector2 position = col.bounds.center;
        position.y -= col.bounds.extents.y;
        return Physics2D.OverlapBox(position, new Vector2(0.8f, 0.2f), 0f, boxCastLayers);
    }

    private IEnumerator FrogJumpTimer()
    {
        yield return new WaitForSeconds(frogJumpChargeTime);
        // Fires only if the charge isn't stopped first; the idle clip shows that the charge is
        // ready.
        isFrogJump = true;
        owner.ChangeAnimState("Frog_Idle");
    }

    private IEnumerator BearAttackTimer()
    {
        yield return new WaitForSeconds(bearAttackChargeTime);
        isBearAttack = true;
        owner.ChangeAnimState("Bear_Idle");
    }

    private IEnumerator IsJumpingTimer()
    {
        yield return new WaitForSeconds(0.2f);
        isJumping = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Entering water becomes the fish only with the relic; without it, the druid stays in this
        // state.
        if (collision.CompareTag("Water"))
        {
            if (Singleton<GameMaster>.Instance.hasFishRelic)
            {
                Debug.Log("Changed to Fish");
                owner.ChangeState(owner.stateFish);
            }
        }
    }
}

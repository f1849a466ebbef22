/*
 * Runs the fish form in water. Entering sets the water gravity scale and swaps the collider shape.
 * FixedExecute sets horizontal speed from input and caps vertical speed, and each jump press adds
 * an upward kick with no ground check. Exit restores the original gravity, and leaving water turns
 * the player back into the druid.
 */
using UnityEngine;

public class CharacterControllerFish : CharacterControllerState
{
    public float maxYVelocity = 15f;

    public float moveSpeed = 5F;
    public float jumpSpeed = 2f;
    public float waterGravityScale = 1f;

    public BoxCollider2D colliderSize;

    private Rigidbody2D rig;
    private BoxCollider2D col;
    private float origGravityScale;

    public void OnJumpPress()
    {
        if (enabled)
        {
            Jump();
        }
    }

    override public void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<BoxCollider2D>();
        // Read before Enter swaps in water gravity, so Exit gets the land value back.
        origGravityScale = rig.gravityScale;
        base.Start();
    }

    override public void Enter(CharacterControllerBase _owner)
    {
        base.Enter(_owner);
        owner.ChangeAnimState("Fish_Swim");

        rig.gravityScale = waterGravityScale;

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

        Vector2 tempVelocity = rig.velocity;
        tempVelocity.x = owner.inputX * moveSpeed;

        //Limit y velocity
        if (rig.velocity.y > maxYVelocity)
        {
            // Caps speed in both directions; for example, with maxYVelocity 15, a speed of 20
            // becomes 15 and -22 becomes -15.
            tempVelocity.y = maxYVelocity;
        }
        if (rig.velocity.y < -maxYVelocity)
        {
            tempVelocity.y = -maxYVelocity;
        }

        rig.velocity = tempVelocity;
    }

    override public void Exit()
    {
        base.Exit();

        //Reset gravity
        rig.gravityScale = origGravityScale;
    }

    private void Jump()
    {
        //Fish jump
        Vector2 tempVelocity = rig.velocity;
        //If player is falling, just jump
        if (tempVelocity.y < 0)
        {
            // A falling fish loses its downward speed first: with jumpSpeed 2, a y of -4 becomes
            // 2, while a y of 3 becomes 5.
            tempVelocity.y = 0;
        }
        tempVelocity.y += jumpSpeed;
        rig.velocity = tempVelocity;
    }

    /// <summary>
    /// Leaving any Water-tagged trigger as the fish returns to the druid, even mid-jump.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (enabled && collision.CompareTag("Water"))
        {
            Debug.Log("Changed to Druid");
            owner.ChangeState(owner.stateMove);
        }
    }
}

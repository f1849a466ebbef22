/*
 * Runs the frog form. Entering plays the jump clip and adds jumpSpeed to the upward velocity.
 * FixedExecute then steers horizontally and returns to the druid on the first physics step that
 * finds the body falling onto a platform layer.
 */
using UnityEngine;

public class CharacterControllerFrog : CharacterControllerState
{
    public float moveSpeed = 5.0F;
    public float jumpSpeed = 15f;
    public float extraCastHeight = 0.01f;
    public LayerMask boxCastLayers;

    private Rigidbody2D rig;
    private Collider2D col;

    override public void Start()
    {
        rig = GetComponent<Rigidbody2D>();
        col = GetComponent<Collider2D>();
        base.Start();
    }

    override public void Enter(CharacterControllerBase _owner)
    {
        base.Enter(_owner);
        // The clip is played through the animator directly, so the owner's recorded animation name
        // stays unchanged.
        owner.anim.Play("Frog_Jump");

        //Light push of a jump
        Vector2 tempVelocity = rig.velocity;
        tempVelocity.y += jumpSpeed;
        rig.velocity = tempVelocity;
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
        rig.velocity = tempVelocity;

        // Requiring downward velocity keeps the feet box, which still touches the ground at
        // takeoff, from ending the jump at once.
        if (rig.velocity.y < 0 && IsGrounded())
        {
            Debug.Log("Changed to Druid");
            owner.ChangeState(owner.stateMove);
        }
    }

    override public void Exit()
    {
        base.Exit();
    }

    private bool IsGrounded()
    {
        Vector2 position = col.bounds.center;
        position.y -= col.bounds.extents.y;
        return Physics2D.OverlapBox(position, new Vector2(0.8f, 0.2f), 0f, boxCastLayers);
    }
}

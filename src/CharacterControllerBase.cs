/*
 * Runs the player as a state machine over sibling state components: it enters the move state at
 * start and forwards each Update and FixedUpdate to the current state only. States switch one
 * another through ChangeState and read the shared input and animator held here, and OnMove stores
 * the horizontal axis that they turn into velocity.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class CharacterControllerBase : MonoBehaviour
{
    //Animator
    public Animator anim;
    private string currentAnimState;

    //Movement
    public float inputX;

    //Get components
    public SpriteRenderer rend;

    //State machine
    public CharacterControllerMove stateMove;
    public CharacterControllerBear stateBear;
    public CharacterControllerFrog stateFrog;
    public CharacterControllerFish stateFish;
    public CharacterControllerCat stateCat;
    private CharacterControllerState currentState;

    private void Start()
    {
        ChangeState(stateMove);
    }

    private void Update()
    {
        currentState.Execute();
    }

    private void FixedUpdate()
    {
        currentState.FixedExecute();
    }

    public void ChangeState(CharacterControllerState newState)
    {
        // The old state exits first, which disables it, before the new state is enabled and given
        // this owner.
        if (currentState != null)
        {
            currentState.Exit();
        }
        currentState = newState;
        currentState.enabled = true;
        currentState.Enter(this);
    }

    //Only used for playing animations when the animation is not repeated
    public void ChangeAnimState(string newAnimState)
    {
        if (currentAnimState == newAnimState)
        {
            return;
        }
        anim.Play(newAnimState);
        currentAnimState = newAnimState;
    }

    public void OnMove(InputValue value)
    {
        inputX = value.Get<float>();
        // Zero input keeps the sprite facing its last direction.
        if (inputX < 0)
        {
            rend.flipX = true;
        }
        else if (inputX > 0)
        {
            rend.flipX = false;
        }
    }
}

/*
 * Base for the player forms: each one disables itself at Start and on Exit, and Enter records the
 * owning controller for subclasses to use.
 */
using UnityEngine;

public class CharacterControllerState : MonoBehaviour
{
    protected CharacterControllerBase owner;

    public virtual void Start()
    {
        this.enabled = false;
    }

    public virtual void Enter(CharacterControllerBase _owner)
    {
        owner = _owner;
    }

    public virtual void Execute()
    {
    }

    public virtual void FixedExecute()
    {
    }

    public virtual void Exit()
    {
        this.enabled = false;
    }
}

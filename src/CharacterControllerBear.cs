/*
 * Runs the bear attack. Entering plays the attack animation, turns on the attack trigger object
 * and starts a timer. After bearAttackTime seconds the timer hides the trigger again and returns
 * to the move state. The trigger object is hidden at Start so it only hits during an attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterControllerBear : CharacterControllerState
{
    public GameObject bearAttackTrigger;
    public float bearAttackTime = 0.75f;

    override public void Start()
    {
        base.Start();
        bearAttackTrigger.SetActive(false);
    }

    override public void Enter(CharacterControllerBase _owner)
    {
        base.Enter(_owner);
        owner.ChangeAnimState("Bear_Attack");
        bearAttackTrigger.SetActive(true);
        StartCoroutine(BearAttackTime());
    }

    override public void Execute()
    {
        base.Execute();
    }

    override public void FixedExecute()
    {
        base.FixedExecute();
    }

    override public void Exit()
    {
        base.Exit();
    }

    IEnumerator BearAttackTime()
    {
        yield return new WaitForSeconds(bearAttackTime);
        bearAttackTrigger.SetActive(false);
        owner.ChangeState(owner.stateMove);
    }
}

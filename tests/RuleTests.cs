// The rules and branches that the jobs rest on.
using System;
using System.Collections;
using UnityEngine;
using Xunit;

/// <summary>
/// Checks the edge cases behind the job tests with the same Play helpers: jumps released in the air
/// or too early, forms refused without their relics, inputs that block each other, a dash meeting a
/// wall, the fish's speed cap, a gate with two boxes, and a stopped coroutine. Each test loads its
/// scene fresh and steps frames of 1/60 s.
/// </summary>
public class RuleTests : Play
{
    [Fact]
    public void JumpReleasedInTheAirDoesNothing()
    {
        Load("Level1");
        // Placed at y 5 and left to fall 6 frames, the player is airborne, so a press and release
        // must leave the falling speed unchanged.
        Place(0, 5);
        Wait(0.1f);
        float falling = rig.velocity.y;
        Key("OnJumpPress");
        Key("OnJumpRelease");
        Assert.Equal(falling, rig.velocity.y);
    }

    [Fact]
    public void ChargeReleasedEarlyOrWithoutTheFrogRelicGivesAPlainJump()
    {
        Load("Level1");
        // Released after 30 frames the charge is too short for the frog, so the druid does a plain
        // jump.
        Key("OnJumpPress");
        Wait(0.5f);
        Key("OnJumpRelease");
        Assert.True(player.stateMove.enabled);
        Assert.Equal("Druid_Jump", anim);
        // The druid gets one second to land before the next charge, since a release in the air
        // does nothing.
        Wait(1f);
        // Without the frog relic even a full 66-frame hold never shows Frog_Idle, and the release
        // still gives a plain jump.
        master.hasFrogRelic = false;
        Key("OnJumpPress");
        Wait(1.1f);
        Assert.NotEqual("Frog_Idle", anim);
        Key("OnJumpRelease");
        Assert.True(player.stateMove.enabled);
        Assert.Equal("Druid_Jump", anim);
    }

    [Fact]
    public void WithoutRelicsNoBearNoCatAndSolidWaterSendsBack()
    {
        Load("Level1");
        // With these three relics cleared, the bear charge at the block and the dash both leave
        // the druid in its move state and the block in place.
        master.hasBearRelic = master.hasCatRelic = master.hasFishRelic = false;
        Place(19, 1);
        Key("OnAttackPress");
        Wait(1.1f);
        Key("OnAttackRelease");
        Key("OnDashPress");
        Wait(0.1f);
        Assert.True(player.stateMove.enabled);
        Assert.NotNull(Find<BreakableBlock>());
        // Without the fish relic the water sends the player back to the checkpoint at x 0.
        Place(30.5f, 1);
        Wait(1f);
        Assert.Equal(0, position.x, 0.01);
    }

    [Fact]
    public void JumpAttackAndDashExcludeEachOther()
    {
        Load("Level1");
        // Attack is pressed first, so the bear charge completes; the jump release then gives no
        // upward speed, while the attack release still brings the bear.
        Key("OnAttackPress");
        Key("OnJumpPress");
        Key("OnDashPress");
        Wait(1.1f);
        Assert.Equal("Bear_Idle", anim);
        Key("OnJumpRelease");
        Assert.True(player.stateMove.enabled);
        Assert.True(rig.velocity.y <= 0);
        Key("OnAttackRelease");
        Assert.True(player.stateBear.enabled);
    }

    [Fact]
    public void DashStopsAtAWall()
    {
        Load("Level1");
        // A dash from x 17 stops at the wall at x 19, and gravity is back to 3 by 24 frames,
        // whereas an open dash still has gravity 0 at 18 frames.
        Place(17, 1);
        Key("OnDashPress");
        Wait(0.4f);
        Assert.Equal(19, position.x, 0.01);
        Assert.Equal(3f, rig.gravityScale);
    }

    [Fact]
    public void FishVerticalSpeedIsCapped()
    {
        Load("Level1");
        Place(30.5f, 1);
        Wait(1f);
        // However many presses are sent, the upward speed stays between 14 and 15.
        for (int i = 0; i < 10; i++)
        {
            Key("OnJumpPress");
        }
        Wait(0.05f);
        Assert.InRange(rig.velocity.y, 14, 15);
    }

    [Fact]
    public void GateIgnoresRepeatsAndClosesAfterTheLastBoxLeaves()
    {
        Load("Level1");
        ActivateableGate gate = Find<ActivateableGate>();
        // CloseGate on the gate at rest leaves it at y 1.5, so a repeated close does not move it.
        gate.CloseGate();
        Wait(0.05f);
        Assert.Equal(1.5, gate.transform.position.y, 0.01);

        Transform box = Find<HazardRespawnObject>().transform;
        // A second box is built in code with the Box tag, a collider and a body, so two boxes can
        // stand on the plate.
        GameObject second = new GameObject("Box") { tag = "Box" };
        second.AddComponent<BoxCollider2D>();
        second.AddComponent<Rigidbody2D>();
        box.position = new Vector3(46.5f, 0.5f, 0);
        Wait(0.5f);
        second.transform.position = new Vector3(47.5f, 0.5f, 0);
        Wait(0.7f);
        // A repeated OpenGate keeps the gate at y 4.5; one box leaving keeps it open, and only the
        // last box leaving closes it.
        gate.OpenGate();
        Wait(0.05f);
        Assert.Equal(4.5, gate.transform.position.y, 0.01);
        box.position = new Vector3(44, 0.5f, 0);
        Wait(1.2f);
        Assert.Equal(4.5, gate.transform.position.y, 0.01);
        second.transform.position = new Vector3(42, 0.5f, 0);
        Wait(1.2f);
        Assert.Equal(1.5, gate.transform.position.y, 0.01);
    }

    [Fact]
    public void StoppedCoroutineEndsAndLetsWaitForReturn()
    {
        Load("MainMenu");
        MonoBehaviour mb = Find<MainMenu>();
        bool ran = false, waited = false;
        // The routine would set ran after one second, but Stop comes first; WaitFor must still end
        // so the waiting coroutine sets waited.
        StoppableCoroutine routine = mb.StartCoroutineEx(Then(new WaitForSeconds(1), () => ran = true));
        mb.StartCoroutine(Then(routine.WaitFor(), () => waited = true));
        routine.Stop();
        Wait(1.5f);
        Assert.False(ran);
        Assert.True(waited);
    }

    /// <summary>
    /// Yields the given wait object once and then runs the action, so a flag shows whether the wait
    /// finished.
    /// </summary>
    private static IEnumerator Then(object wait, Action done)
    {
        yield return wait;
        done();
    }
}

// One test for each job of shared/JOBS.md.
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Drives whole scenes through the Play helpers: each test loads a scene, sends input messages to
/// the player, steps frames with Wait, then checks the scene name, the GameMaster relic flags, the
/// player's enabled state, its animation name and its Rigidbody2D. Time is counted in frames of
/// 1/60 s, so Wait(0.5f) steps 30 frames and Wait(1.1f) steps 66. Many expected positions and
/// speeds rest on these counts. Each test starts after the Play constructor has removed any
/// GameMaster kept from an earlier test.
/// </summary>
public class JobTests : Play
{
    [Fact]
    public void GameOpensOnTheMenuAndKeepsTheFirstGameMaster()
    {
        Load("MainMenu");
        GameMaster first = master;
        Assert.Equal("MainMenu", Engine.scene);
        // Loaded directly, MainMenu leaves all four relics set, unlike starting through the Play
        // button in the next test.
        Assert.True(first.hasBearRelic && first.hasFrogRelic && first.hasFishRelic && first.hasCatRelic);
        // Time scale is set off 1 so the later check shows that loading Level1 puts it back to 1.
        Time.timeScale = 0.5f;
        Load("Level1");
        // The second load must keep the very same GameMaster and leave exactly one in the world.
        Assert.Same(first, master);
        Assert.Single(Object.FindObjectsOfType<GameMaster>());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void PlayLoadsLevel1WithNoRelics()
    {
        Load("MainMenu");
        Find<MainMenu>().ButtonPlay();
        // Three frames give the requested load time to finish before the scene name is read.
        Wait(0.05f);
        Assert.Equal("Level1", Engine.scene);
        Assert.False(master.hasBearRelic || master.hasFrogRelic || master.hasFishRelic || master.hasCatRelic);
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Load("MainMenu");
        Find<MainMenu>().ButtonQuit();
        Assert.True(Engine.quitAsked);
    }

    [Fact]
    public void DruidWalksTheWayItFaces()
    {
        Load("Level1");
        // Moving left from the spawn at x 0 for 30 frames should end near x -2.5, within 0.2, with
        // the sprite flipped to face left.
        Key("OnMove", new InputValue(-1f));
        Wait(0.5f);
        Assert.Equal(-2.5, position.x, 0.2);
        Assert.True(player.rend.flipX);
        Assert.Equal("Druid_Move", anim);
        // Stopping the input gives the idle animation but leaves flipX set, so the druid keeps
        // facing the way it last moved.
        Key("OnMove", new InputValue(0f));
        Wait(0.1f);
        Assert.Equal("Druid_Idle", anim);
        Assert.True(player.rend.flipX);
    }

    [Fact]
    public void JumpReleasedOverGround()
    {
        Load("Level1");
        // With the frog relic cleared only the plain jump is possible, and it starts at once on
        // release with upward speed above 9.
        master.hasFrogRelic = false;
        Key("OnJumpPress");
        Key("OnJumpRelease");
        Assert.Equal("Druid_Jump", anim);
        Assert.True(rig.velocity.y > 9);
        Wait(0.3f);
        Assert.True(position.y > 2);
    }

    [Fact]
    public void FrogChargeGivesABigSteeredJumpAndLandsAsDruid()
    {
        Load("Level1");
        Key("OnJumpPress");
        // Holding the jump for 66 frames, past one second, turns the druid into the frog, shown by
        // Frog_Idle.
        Wait(1.1f);
        Assert.Equal("Frog_Idle", anim);
        Key("OnJumpRelease");
        Assert.True(player.stateFrog.enabled);
        // Input after the release still steers the frog: half a second later it is above y 4 and
        // left of x -2.
        Key("OnMove", new InputValue(-1f));
        Wait(0.5f);
        Assert.True(position.y > 4);
        Assert.True(position.x < -2);
        // After landing the druid's move state is back and the player rests at y 1, the spawn's
        // ground height.
        Wait(1f);
        Assert.True(player.stateMove.enabled);
        Assert.Equal(1, position.y, 0.01);
    }

    [Fact]
    public void BearSmashBreaksTheBlockThenDruidReturns()
    {
        Load("Level1");
        // The player is put beside the breakable block before the 66-frame bear charge.
        Place(19, 1);
        Key("OnAttackPress");
        Wait(1.1f);
        Assert.Equal("Bear_Idle", anim);
        Key("OnAttackRelease");
        Assert.Equal("Bear_Attack", anim);
        // Six frames after the release the block is already destroyed.
        Wait(0.1f);
        Assert.Null(Find<BreakableBlock>());
        // By 54 more frames the druid is back and the attack trigger object is switched off.
        Wait(0.8f);
        Assert.True(player.stateMove.enabled);
        Assert.False(player.stateBear.bearAttackTrigger.activeSelf);
    }

    [Fact]
    public void CatDashesItsLengthThenWalksUntilReleased()
    {
        Load("Level1");
        // The dash begins on the press itself, with no charge time.
        Key("OnDashPress");
        Assert.Equal("Cat_Dash", anim);
        Wait(0.3f);
        // Mid-dash gravity is 0 with the cat near x 3; after the dash gravity is 3 again and x
        // lies between 5 and 8.
        Assert.Equal(0f, rig.gravityScale);
        Assert.Equal(3, position.x, 0.3);
        Wait(0.6f);
        Assert.Equal("Cat_Idle", anim);
        Assert.Equal(3f, rig.gravityScale);
        Assert.InRange(position.x, 5, 8);
        // While the dash key stays held the cat form remains and walks; only releasing the dash
        // key brings back the druid.
        Key("OnMove", new InputValue(1f));
        Wait(0.1f);
        Assert.Equal("Cat_Move", anim);
        Key("OnDashRelease");
        Wait(0.1f);
        Assert.True(player.stateMove.enabled);
    }

    [Fact]
    public void FishSwimsInWaterAndDruidReturnsOnLeaving()
    {
        Load("Level1");
        // x 30.5 is in the water; one second later the fish state is on with gravity scale 1.
        Place(30.5f, 1);
        Wait(1f);
        Assert.True(player.stateFish.enabled);
        Assert.Equal(1f, rig.gravityScale);
        // Three presses and moving right carry the fish out past x 32, where the druid's move
        // state and gravity 3 return.
        Key("OnJumpPress");
        Key("OnJumpPress");
        Key("OnJumpPress");
        Key("OnMove", new InputValue(1f));
        Wait(1f);
        Assert.True(player.stateMove.enabled);
        Assert.Equal(3f, rig.gravityScale);
        Assert.True(position.x > 32);

        // Sent back from the water as the cat, without the fish relic, it stays the cat.
        master.hasFishRelic = false;
        // From x 24 the dash carries the cat into the water.
        Place(24, 1);
        Key("OnDashPress");
        Wait(1f);
        Assert.True(player.stateCat.enabled);
    }

    [Fact]
    public void PickupsGiveTheirRelicAndGo()
    {
        Load("MainMenu");
        // Starting through Play clears the relics, so every flag set afterwards comes from a
        // pickup.
        Find<MainMenu>().ButtonPlay();
        Wait(0.05f);
        // Walking right for 84 frames and then placing the player at x 34 must collect all four
        // pickups, each setting its flag and destroying itself.
        Key("OnMove", new InputValue(1f));
        Wait(1.4f);
        Place(34, 1);
        Wait(0.05f);
        Assert.True(master.hasBearRelic && master.hasFrogRelic && master.hasCatRelic && master.hasFishRelic);
        Assert.Null(Find<RelicPickupBear>());
        Assert.Null(Find<RelicPickupFrog>());
        Assert.Null(Find<RelicPickupCat>());
        Assert.Null(Find<RelicPickupFish>());
    }

    [Fact]
    public void CheckpointMovesTheSpawnAndHazardsSendBack()
    {
        Load("Level1");
        // The checkpoint starts at the spawn (0, 1) and becomes (13, 1) once the player touches
        // it.
        Assert.Equal(new Vector2(0, 1), master.checkpoint);
        Place(13, 1);
        Wait(0.05f);
        Assert.Equal(new Vector2(13, 1), master.checkpoint);
        // (16, 2) touches a hazard; 18 frames later the player is back at the new checkpoint x 13.
        Place(16, 2);
        Wait(0.3f);
        Assert.Equal(13, position.x, 0.01);
    }

    [Fact]
    public void BoxTouchingAHazardGoesBackToItsStart()
    {
        Load("Level1");
        Transform box = Find<HazardRespawnObject>().transform;
        // Dropped onto a hazard at (39, 2), the box is returned to its start at x 43.
        box.position = new Vector3(39, 2, 0);
        Wait(0.5f);
        Assert.Equal(43, box.position.x, 0.01);
    }

    [Fact]
    public void BoxOnThePlateOpensTheGateUntilItLeaves()
    {
        Load("Level1");
        Transform gate = Find<ActivateableGate>().transform;
        Transform box = Find<HazardRespawnObject>().transform;
        // At x 47 the box rests on the plate and the gate rises from y 1.5 to 4.5 within 72
        // frames; at x 44 it is off the plate and the gate lowers.
        box.position = new Vector3(47, 0.5f, 0);
        Wait(1.2f);
        Assert.Equal(4.5, gate.position.y, 0.01);
        box.position = new Vector3(44, 0.5f, 0);
        Wait(1.2f);
        Assert.Equal(1.5, gate.position.y, 0.01);
        // A box that leaves while the gate is still opening closes it too.
        box.position = new Vector3(47, 0.5f, 0);
        Wait(0.5f);
        box.position = new Vector3(44, 0.5f, 0);
        Wait(1.2f);
        Assert.Equal(1.5, gate.position.y, 0.01);

        // A gate made in code with isStartedOpen set sits 3 units up within 3 frames, and one
        // ToggleGate brings it down to 0 within 66 frames.
        ActivateableGate startedOpen = new GameObject("Gate").AddComponent<ActivateableGate>();
        startedOpen.isStartedOpen = true;
        Wait(0.05f);
        Assert.Equal(3, startedOpen.transform.position.y, 0.01);
        startedOpen.ToggleGate();
        Wait(1.1f);
        Assert.Equal(0, startedOpen.transform.position.y, 0.01);
    }

    [Fact]
    public void PlatformWaitsMovesWaitsAndComesBack()
    {
        Load("Level1");
        Transform platform = Find<MovingPlatform>().transform;
        // The platform is at x 56 after 1.9 s, at x 61 after 7.2 s in total, and back at 56 after
        // 14.2 s.
        Wait(1.9f);
        Assert.Equal(56, platform.position.x, 0.01);
        Wait(5.3f);
        Assert.Equal(61, platform.position.x, 0.1);
        Wait(7f);
        Assert.Equal(56, platform.position.x, 0.1);
    }

    [Fact]
    public void SignTextShowsWhileSomethingIsAtTheSign()
    {
        Load("Level1");
        GameObject text = Find<Sign>().text;
        Assert.False(text.activeSelf);
        // The text shows at x 9.5 and must stay on through a whole bear attack, then hide once the
        // player is at x 7.
        Place(9.5f, 1);
        Wait(0.05f);
        Assert.True(text.activeSelf);
        BearAttack();
        Assert.True(text.activeSelf);
        Place(7, 1);
        Wait(0.05f);
        Assert.False(text.activeSelf);
    }

    [Fact]
    public void ZoomCameraIsOnWhileInTheZone()
    {
        Load("Level1");
        CameraZoomBlend zone = Find<CameraZoomBlend>();
        Assert.False(zone.zoomCam.enabled);
        // Same pattern as the sign: the zoom camera turns on at x 60, survives a bear attack, and
        // turns off at x 55.
        Place(60, 1);
        Wait(0.05f);
        Assert.True(zone.zoomCam.enabled);
        BearAttack();
        Assert.True(zone.zoomCam.enabled);
        Place(55, 1);
        Wait(0.05f);
        Assert.False(zone.zoomCam.enabled);
    }

    [Fact]
    public void BackgroundZoneSwapsTheBackground()
    {
        Load("Level1");
        // At x 66 the background sprite under the main camera becomes the one named Cave.
        Place(66, 1);
        Wait(0.05f);
        Assert.Equal("Cave", Camera.main.GetComponentInChildren<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheEndReturnsToTheMenu()
    {
        Load("Level1");
        // Reaching x 72 loads the menu within 3 frames.
        Place(72, 1);
        Wait(0.05f);
        Assert.Equal("MainMenu", Engine.scene);
    }
}

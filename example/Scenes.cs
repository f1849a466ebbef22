// The engine's part: the two scenes that the game loads by name, built in code as the editor's scene
// files would hold them, with the public fields filled as in the Inspector. The art is a blank
// placeholder: sprites are only names.
using Cinemachine;
using UnityEngine;

public static class Scenes
{
    public const int GroundLayer = 8;

    public static void Register()
    {
        Engine.Register("MainMenu", BuildMainMenu);
        Engine.Register("Level1", BuildLevel1);
    }

    public static void BuildMainMenu()
    {
        new GameObject("GameMaster").AddComponent<GameMaster>();
        new GameObject("Menu").AddComponent<MainMenu>();
    }

    /// <summary>
    /// Left to right: relics, sign, checkpoint, spike, breakable wall, wall for the frog, pool with
    /// the fish relic beyond it, checkpoint, spike, box, plate and gate, moving platform, camera
    /// zoom zone, background zone and the end.
    /// </summary>
    public static void BuildLevel1()
    {
        // Scenes started directly get every relic; the one kept from the menu wins.
        new GameObject("GameMaster").AddComponent<GameMaster>();
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        Child(camera, Place("Background", 0, 0)).AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Forest" };

        Box("Ground", 9.5f, -1, 39, 2);
        Box("WaterBottom", 30.5f, -1.75f, 3, 0.5f, "Water");
        Box("Water", 30.5f, -0.75f, 3, 1.5f, "Water", true);
        Box("Ground", 56, -1, 48, 2);

        BuildPlayer();

        Box("BearRelic", 3, 0.5f, 0.5f, 0.5f, trigger: true).AddComponent<RelicPickupBear>();
        Box("FrogRelic", 4.5f, 0.5f, 0.5f, 0.5f, trigger: true).AddComponent<RelicPickupFrog>();
        Box("CatRelic", 6, 0.5f, 0.5f, 0.5f, trigger: true).AddComponent<RelicPickupCat>();
        GameObject sign = Box("Sign", 10, 1, 1, 2, trigger: true);
        sign.AddComponent<Sign>().text = Child(sign, Place("SignText", 10, 3));
        Box("Checkpoint", 13, 1, 1, 2, trigger: true).AddComponent<Checkpoint>();
        Box("Spike", 16, 0.25f, 1, 0.5f, "Hazard");
        Box("BreakableWall", 20, 2, 1, 4).AddComponent<BreakableBlock>();
        Box("Wall", 23, 1.5f, 1, 3);
        Box("FishRelic", 34, 0.5f, 0.5f, 0.5f, trigger: true).AddComponent<RelicPickupFish>();
        Box("Checkpoint", 36, 1, 1, 2, trigger: true).AddComponent<Checkpoint>();
        Box("Spike", 39, 0.25f, 1, 0.5f, "Hazard");
        GameObject box = Box("Box", 43, 0.5f, 1, 1, "Box");
        box.AddComponent<Rigidbody2D>().gravityScale = 3;
        box.AddComponent<HazardRespawnObject>();
        ActivateableGate gate = Box("Gate", 51, 1.5f, 1, 3).AddComponent<ActivateableGate>();
        Box("PressurePlate", 47, 0.1f, 2, 0.2f, trigger: true).AddComponent<PressurePlate>().gate = gate;
        Box("MovingPlatform", 56, 8, 3, 0.5f).AddComponent<MovingPlatform>();

        CameraZoomBlend zoom = Box("CameraZoomZone", 60, 2, 4, 4, trigger: true).AddComponent<CameraZoomBlend>();
        zoom.mainCam = new GameObject("MainVirtualCamera").AddComponent<CinemachineVirtualCamera>();
        zoom.zoomCam = new GameObject("ZoomVirtualCamera").AddComponent<CinemachineVirtualCamera>();
        Box("BackgroundZone", 66, 2, 2, 4, trigger: true).AddComponent<ChangeBackground>().locationBackground = new Sprite { name = "Cave" };
        Box("TheEnd", 72, 2, 2, 4, trigger: true).AddComponent<TheEnd>();
    }

    /// <summary>
    /// The states come before CharacterControllerBase, so that their Start has run when the base
    /// enters the move state.
    /// </summary>
    private static void BuildPlayer()
    {
        GameObject druid = Box("Druid", 0, 1, 1, 2, layer: 0);
        druid.AddComponent<Rigidbody2D>().gravityScale = 3;
        Animator anim = druid.AddComponent<Animator>();
        SpriteRenderer rend = druid.AddComponent<SpriteRenderer>();
        druid.AddComponent<PlayerHealth>();
        CharacterControllerMove move = druid.AddComponent<CharacterControllerMove>();
        CharacterControllerBear bear = druid.AddComponent<CharacterControllerBear>();
        CharacterControllerFrog frog = druid.AddComponent<CharacterControllerFrog>();
        CharacterControllerFish fish = druid.AddComponent<CharacterControllerFish>();
        CharacterControllerCat cat = druid.AddComponent<CharacterControllerCat>();
        move.boxCastLayers = frog.boxCastLayers = cat.boxCastLayers = 1 << GroundLayer;

        // The shapes of the forms keep the feet where they are; the cat stands taller than its
        // 1.8 dash probe.
        move.colliderSize = Shape(druid, "DruidShape", 2, 0);
        cat.colliderSize = Shape(druid, "CatShape", 1.9f, -0.05f);
        fish.colliderSize = Shape(druid, "FishShape", 1, -0.5f);
        GameObject attack = Child(druid, Box("BearAttack", 0.8f, 1, 0.6f, 1.5f, trigger: true));
        attack.AddComponent<BearAttackTrigger>();
        bear.bearAttackTrigger = attack;

        CharacterControllerBase owner = druid.AddComponent<CharacterControllerBase>();
        owner.anim = anim;
        owner.rend = rend;
        owner.stateMove = move;
        owner.stateBear = bear;
        owner.stateFrog = frog;
        owner.stateFish = fish;
        owner.stateCat = cat;
    }

    private static GameObject Place(string name, float x, float y)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    private static GameObject Child(GameObject parent, GameObject child)
    {
        child.transform.SetParent(parent.transform);
        return child;
    }

    // Solid objects stand on the ground layer, which the player's probes look for.
    private static GameObject Box(string name, float x, float y, float width, float height, string tag = "Untagged", bool trigger = false, int layer = GroundLayer)
    {
        GameObject go = Place(name, x, y);
        go.tag = tag;
        go.layer = trigger ? 0 : layer;
        BoxCollider2D col = go.AddComponent<BoxCollider2D>();
        col.size = new Vector2(width, height);
        col.isTrigger = trigger;
        return go;
    }

    private static BoxCollider2D Shape(GameObject druid, string name, float height, float offsetY)
    {
        BoxCollider2D shape = Child(druid, Box(name, 0, 1, 1, height, layer: 0)).GetComponent<BoxCollider2D>();
        shape.offset = new Vector2(0, offsetY);
        shape.enabled = false;
        return shape;
    }
}

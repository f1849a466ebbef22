// Plays the scenes that the example builds: keys go to the player with SendMessage, as the example
// sends them, and frames are stepped. The engine stand-in is one world, so tests run one at a time.
using System;
using Project.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Play()
    {
        // The GameMaster kept from an earlier test goes, so each test starts as the game does.
        Scenes.Register();
        Object.Destroy(Singleton<GameMaster>.Instance?.gameObject);
        Engine.Frame(1 / 60f);
    }

    protected static GameMaster master => Singleton<GameMaster>.Instance;
    protected static CharacterControllerBase player => Find<CharacterControllerBase>();
    protected static Rigidbody2D rig => player.GetComponent<Rigidbody2D>();
    protected static Vector2 position => player.transform.position;
    protected static string anim => player.anim.state;

    protected static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    protected static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Wait(0.05f);
    }

    protected static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    protected static void Key(string message, object value = null) => player.gameObject.SendMessage(message, value);

    protected static void Place(float x, float y) => player.transform.position = new Vector3(x, y, 0);

    // A whole bear attack: its trigger comes and goes while the druid stays where it is.
    protected static void BearAttack()
    {
        Key("OnAttackPress");
        Wait(1.1f);
        Key("OnAttackRelease");
        Wait(1f);
    }
}

// The engine's part: loads "MainMenu", runs the frame loop and hands typed keys to the player with
// SendMessage, as the Input System's PlayerInput does. Each command takes one frame, a wait as many
// as it lasts; then one line shows what the screen would.
using System;
using System.Globalization;
using System.Linq;
using Project.Utility;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

const float frame = 1 / 60f;
string[] buttons = { "jump", "attack", "dash" };
Scenes.Register();
SceneManager.LoadScene("MainMenu");
Engine.Frame(frame);
Show();
for (string line; !Engine.quitAsked && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Trim().ToLowerInvariant().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    string command = words.FirstOrDefault(), argument = words.ElementAtOrDefault(1);
    GameObject player = Object.FindObjectOfType<CharacterControllerBase>()?.gameObject;
    MainMenu menu = Object.FindObjectOfType<MainMenu>();
    double frames = 1;
    if (command == "move" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
    {
        player?.SendMessage("OnMove", new InputValue(x));
    }
    else if ((command == "press" || command == "release") && buttons.Contains(argument))
    {
        player?.SendMessage("On" + char.ToUpper(argument[0]) + argument.Substring(1) + char.ToUpper(command[0]) + command.Substring(1));
    }
    else if (command == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
    {
        frames = Math.Round(seconds / frame);
    }
    else if (command == "play" || command == "quit")
    {
        if (menu == null)
        {
            Console.WriteLine("There is no menu in this scene.");
        }
        else if (command == "play")
        {
            menu.ButtonPlay();
        }
        else
        {
            menu.ButtonQuit();
        }
    }
    else
    {
        Console.WriteLine("Commands: move -1|0|1, press jump|attack|dash, release jump|attack|dash, wait SECONDS, play, quit");
    }
    if (player == null && (command == "move" || command == "press" || command == "release"))
    {
        Console.WriteLine("There is no player in this scene.");
    }
    for (int i = 0; i < frames; i++)
    {
        Engine.Frame(frame);
    }
    Show();
}

static void Show()
{
    string screen = $"[{Engine.scene}]";
    CharacterControllerBase player = Object.FindObjectOfType<CharacterControllerBase>();
    GameMaster master = Singleton<GameMaster>.Instance;
    if (player != null)
    {
        CharacterControllerState form = new CharacterControllerState[] { player.stateMove, player.stateBear, player.stateFrog, player.stateFish, player.stateCat }.FirstOrDefault(s => s.enabled);
        Rigidbody2D rig = player.GetComponent<Rigidbody2D>();
        string relics = string.Join(" ", new[] { ("bear", master.hasBearRelic), ("frog", master.hasFrogRelic), ("cat", master.hasCatRelic), ("fish", master.hasFishRelic) }.Where(r => r.Item2).Select(r => r.Item1));
        string near = string.Join(", ", Object.FindObjectsOfType<Transform>()
            .Where(t => t != player.transform && t.parent != player.transform && (t.parent ?? t).GetComponent<Collider2D>() != null && Math.Abs(t.position.x - player.transform.position.x) < 8)
            .Select(t => $"{t.name} {(Vector2)t.position}"));
        screen += $" {form?.GetType().Name} {player.anim.state} at {(Vector2)player.transform.position} velocity {rig.velocity}"
            + $" facing {(player.rend.flipX ? "left" : "right")} | relics: {relics} | checkpoint {master.checkpoint}"
            + $" | zoom {(Object.FindObjectOfType<CameraZoomBlend>()?.zoomCam.enabled == true ? "on" : "off")}"
            + $" | background {Camera.main?.GetComponentInChildren<SpriteRenderer>().sprite?.name} | near: {near}";
    }
    Console.WriteLine(screen);
}

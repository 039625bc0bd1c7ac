/*
 * Builds a one-scene game from plain engine objects and sets the scripts' private fields by
 * reflection, as a scene file would. It then runs one frame while the time scale is 0, so
 * deltaTime is 0: every script's Start runs but nothing moves. Main prints the first status, then
 * passes each line read from standard input to Act. Act turns the line's first word into a button
 * call, a sent message or a run of 1/60-second frames, closes the frame and returns the status
 * line. The engine's scene and the played-sound list are static, so each new Game clears them
 * first.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Playables;
using UnityEngine.UI;

// The host's part: builds the scene that Unity's scene file would hold, runs its frames and passes on
// the buttons, the jump key and the physics engine's contacts, one action a line from standard input.
public class Game
{
    public readonly GameObject player;
    public readonly Transform pipes;
    public readonly Text score;
    public readonly PlayableDirector intro, gameover;
    public readonly Material background;
    /// <summary>
    /// The prefab, kept out of the scene: the spawner's template, and also the object a "hit"
    /// collision reports.
    /// </summary>
    readonly GameObject pipe;
    /// <summary>
    /// A bare collider tagged "Check Point"; the "point" action passes it as the trigger the player
    /// entered.
    /// </summary>
    readonly Collider2D checkPoint;
    readonly ButtonHandler buttons;
    readonly PlayerLogic logic;

    public Game()
    {
        Engine.scene.Clear();
        AudioSource.played.Clear();
        Time.timeScale = 0.0f; // the title screen holds time still until the start button

        player = new GameObject("Player");
        player.AddComponent<Rigidbody2D>();
        score = new GameObject("Score").AddComponent<Text>();
        score.text = "0";
        intro = Timeline("Game Start");
        gameover = Timeline("Game Over");
        // Inactive at first, so Shown reports it as hidden until a script activates it.
        gameover.gameObject.SetActive(false);
        logic = Set(player.AddComponent<PlayerLogic>(), "scoreText", score, "jumpSoundEffect", Sound("jump"),
            "pointCollectSoundEffect", Sound("point"), "deathSoundEffect", Sound("death"), "gameover", gameover,
            "gamestart", intro);
        var renderer = new GameObject("Background").AddComponent<MeshRenderer>();
        renderer.gameObject.AddComponent<Parallax>();
        // Status reads this material's texture offset to show how far the background has scrolled.
        background = renderer.material;

        pipes = new GameObject("Pipes").transform;
        pipe = new GameObject("Pipe") { tag = "Pipe" };
        pipe.AddComponent<PipeBehavior>();
        Engine.scene.Remove(pipe); // a prefab is an asset, not in the running scene
        var spawner = new GameObject("Pipe Spawner");
        // The first pipe appears at this x, 3.84, already during the constructor's frame.
        spawner.transform.position = new Vector2(3.84f, 0.0f);
        Set(spawner.AddComponent<PipeSpawner>(), "pipe", pipe, "parent", pipes, "minY", -1.5f, "maxY", 1.5f,
            "spawnInterval", 1.5f);

        checkPoint = new GameObject("Check Point") { tag = "Check Point" }.AddComponent<Collider2D>();
        buttons = Set(new GameObject("Canvas").AddComponent<ButtonHandler>(), "gamestart", intro,
            "gamerestart", Timeline("Game Restart"), "gameover", gameover, "pipeParent", pipes, "player", player,
            "scoreText", score);
        Engine.Frame(1.0f / 60.0f); // the scene starts: each Start runs before any input
    }

    static PlayableDirector Timeline(string name)
    {
        var director = new GameObject(name).AddComponent<PlayableDirector>();
        // At 1/60 s per frame and time scale 1, a one-second timeline pauses after about 60
        // frames.
        director.duration = 1.0;
        return director;
    }

    static AudioSource Sound(string name) => new GameObject(name).AddComponent<AudioSource>();

    static T Set<T>(T script, params object[] fields) // serialized fields, as the scene file sets them
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Fields come as name, value pairs, and only non-public instance fields of T are
            // found. A name with no such field makes GetField return null, so SetValue throws
            // NullReferenceException; an odd count throws IndexOutOfRangeException.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        }
        return script;
    }

    public string Act(string line)
    {
        // Runs of spaces collapse; an empty or unknown line does nothing, but it still ends the
        // frame and returns the status.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (words.FirstOrDefault())
        {
            case "start": buttons.OnStart(); break;
            case "restart": buttons.OnRestart(); break;
            case "jump": player.SendMessage("OnJump", new InputValue { isPressed = true }); break;
            case "point": player.SendMessage("OnTriggerEnter2D", checkPoint); break;
            // The collision names the pipe prefab itself, whose tag is "Pipe".
            case "hit": player.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = pipe }); break;
            case "frames":
                // "frames N" runs N frames of 1/60 s, which Engine.Frame scales by Time.timeScale.
                // N of 0 or less runs none; a missing or non-numeric N throws.
                for (int i = int.Parse(words[1]); i > 0; i--)
                {
                    Engine.Frame(1.0f / 60.0f);
                }
                break;
        }
        Engine.EndFrame(); // input comes inside a frame, whose end applies its Destroy calls
        return Status();
    }

    public string Status()
    {
        // Pipes are listed in child order, which is spawn order, since each clone is appended to
        // its parent's children.
        var line = $"score {score.text} | bird y {player.transform.position.y:0.00} "
            + $"{player.GetComponent<Rigidbody2D>().bodyType} {(logic.IsDead() ? "dead" : "alive")}"
            + $" | pipes {pipes.childCount}{string.Concat(Enumerable.Range(0, pipes.childCount).Select(i => pipes.GetChild(i).position).Select(p => $" ({p.x:0.00}, {p.y:0.00})"))}"
            + $" | intro {Shown(intro)} | game over {Shown(gameover)} | background {background.mainTextureOffset.x:0.000}"
            + $" | time scale {Time.timeScale} | played {string.Join(" ", AudioSource.played)}";
        // Clearing here makes each status list only the sounds played since the previous one, e.g.
        // "played jump", or "played " when none.
        AudioSource.played.Clear();
        return line;
    }

    /// <summary>
    /// An inactive timeline shows as hidden; an active one shows its state in lower case, playing
    /// or paused.
    /// </summary>
    static string Shown(PlayableDirector director) => director.gameObject.activeSelf ? director.state.ToString().ToLower() : "hidden";

    public static void Main()
    {
        var game = new Game();
        Console.WriteLine(game.Status());
        // Reads until standard input ends, writing one status line per input line.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(game.Act(line));
        }
    }
}

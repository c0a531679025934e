/*
 * Drives the engine from typed commands and reports what changed on screen. The constructor sets
 * the invariant culture, registers the build scenes, launches one and logs its legend. Run turns a
 * command into held axes, a key press, a pointer move, clicks or a dropdown value. It then steps
 * frames for the command's duration through Frames, releases the axes and returns Changes. Frames
 * spots a scene load by comparing Engine.loads with loadsSeen and logs a fresh legend partway
 * through a command. Changes compares Screen with the last snapshot in shown, adds sounds and a
 * quit notice, and empties log.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

/// <summary>
/// Plays the host's part: opens a build scene, feeds typed commands to the frame loop and tells
/// what changed on the screen after each one.
/// </summary>
public class Game
{
    /// <summary>
    /// Collects legend and change lines between commands; Changes returns them and clears it, so
    /// lines logged during frames come out with that command's answer.
    /// </summary>
    private readonly StringBuilder log = new StringBuilder();
    /// <summary>
    /// The screen as last reported. Legend empties it, so after a scene load every entry of the new
    /// screen is reported as new.
    /// </summary>
    private SortedDictionary<string, string> shown = new SortedDictionary<string, string>();
    /// <summary>
    /// Engine.loads when the last legend was written; Frames compares it after each step.
    /// </summary>
    private int loadsSeen;

    public Game(int scene)
    {
        // Makes the current-culture parsing and formatting here, such as int.Parse, "0.##" and
        // vector text, use '.' as the decimal point on any machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Must come before Launch, which builds its scene from the registered builders; an
        // unregistered index makes the dictionary lookup throw.
        Scenes.Register();
        Engine.Launch(scene);
        // Launch has already counted its load, so this logs the first scene and sets loadsSeen,
        // and the first frame does not log it again.
        Legend();
    }

    /// <summary>
    /// move X Y SECONDS, press KEY, mouse X Y, click [N], wait SECONDS, select NAME N. A press, a
    /// click, a pointer move or a choice takes 0.2 seconds.
    /// </summary>
    public string Run(string command)
    {
        // Repeated spaces are ignored; a blank command runs no frames and returns nothing.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        // A missing word throws IndexOutOfRangeException and a bad number throws FormatException;
        // both are caught below.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        // 0.2 seconds is 10 frames of 0.02.
        float seconds = 0.2f;
        // Stays 0 for every verb but click, so only clicks press the mouse button.
        int clicks = 0;
        try
        {
            switch (words[0])
            {
                case "move":
                    // The duration is read before the axes are held, so a move with a missing
                    // duration leaves the axes untouched.
                    seconds = Number(3);
                    Input.HoldAxes(Number(1), Number(2));
                    break;
                case "press":
                    // Case is ignored. The key is down only for the first frame, because each step
                    // ends by clearing keys.
                    Input.PressKey(Enum.Parse<KeyCode>(words[1], true));
                    break;
                case "mouse":
                    Input.MoveMouse(new Vector3(Number(1), Number(2), 0));
                    break;
                case "click":
                    // "click" alone means 1; "click 3" means three presses, each followed by 0.2
                    // seconds.
                    clicks = words.Length > 1 ? int.Parse(words[1]) : 1;
                    break;
                case "wait":
                    seconds = Number(1);
                    break;
                case "select":
                    // Objects without a dropdown yield null, which `d?` skips. If no dropdown has
                    // that name, First throws InvalidOperationException and the command reads as
                    // unreadable.
                    Engine.Objects.Select(o => o.GetComponent<TMP_Dropdown>()).First(d => d?.gameObject.name == words[1]).value = int.Parse(words[2]);
                    break;
                default:
                    // An unknown verb runs no frames.
                    return $"unknown command: {command}\n";
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidOperationException)
        {
            return $"cannot read: {command}\n";
        }
        // Runs once for every command but click. For example, "click 2" presses, runs 10 frames,
        // presses and runs 10 more, while "click 0" runs 10 frames with no press.
        for (int i = 0; i < Math.Max(clicks, 1); i++)
        {
            if (clicks > 0)
                Input.PressMouse();
            Frames(seconds);
        }
        // Releases the axes so a move lasts only its own duration.
        Input.HoldAxes(0, 0);
        return Changes();
    }

    private void Frames(float seconds)
    {
        // The frame count is the rounded ratio, so 1 second gives 50 frames and anything under
        // 0.01 gives none. The loop stops early once the game quits.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime) && !Application.quitting; i++)
        {
            Engine.Step();
            // A load happens at the end of a step, so the legend lands between this command's
            // frames and its change lines.
            if (Engine.loads != loadsSeen)
                Legend();
        }
    }

    /// <summary>At a scene load: the scene and where each tagged or collidable object stands.</summary>
    private void Legend()
    {
        loadsSeen = Engine.loads;
        // Emptying the snapshot makes the next Changes list the whole new screen.
        shown.Clear();
        log.Append($"scene {SceneManager.GetActiveScene().name}\n");
        // Lists objects that carry a tag or a 2D collider, whether or not they are active.
        foreach (var o in Engine.Objects.Where(o => !o.CompareTag("Untagged") || o.GetComponent<Collider2D>() != null))
            log.Append($"  {o.name} [{o.tag}] at {o.transform.position}\n");
    }

    private string Changes()
    {
        var now = Screen();
        // Lists keys that are new or whose value changed since the last command.
        foreach (var (key, value) in now.Where(p => !shown.TryGetValue(p.Key, out var old) || old != p.Value))
            log.Append($"  {key}: {value}\n");
        // Keys that have disappeared are shown with "-".
        foreach (var key in shown.Keys.Except(now.Keys))
            log.Append($"  {key}: -\n");
        // Lists sounds in play order, then clears them so each is reported once.
        foreach (var sound in AudioSource.played)
            log.Append($"  sound: {sound}\n");
        AudioSource.played.Clear();
        if (Application.quitting)
            log.Append("  the game quits\n");
        // Makes this snapshot the baseline for the next command.
        shown = now;
        var text = log.ToString();
        log.Clear();
        return text;
    }

    /// <summary>What the screen shows: texts as far as typed, sprites shown, fade, tiles, animators, cursor, player.</summary>
    public static SortedDictionary<string, string> Screen()
    {
        // The scene and cursor keys are always present; with no cursor set, the cursor is an empty
        // string.
        var screen = new SortedDictionary<string, string> { ["scene"] = SceneManager.GetActiveScene().name, ["cursor"] = Cursor.current?.name ?? "" };
        foreach (var o in Engine.Objects.Where(o => o.activeInHierarchy))
            foreach (var component in o.GetComponents<Component>())
                switch (component)
                {
                    case TextMeshProUGUI t when !string.IsNullOrEmpty(t.text):
                        // Shows only the typed part of the text. With "Hello",
                        // maxVisibleCharacters 3 gives "Hel", and 99 is clamped to give "Hello"; a
                        // negative value gives "".
                        screen["text " + o.name] = t.text.Substring(0, Math.Clamp(t.maxVisibleCharacters, 0, t.text.Length));
                        break;
                    case SpriteRenderer r when r.enabled:
                        // UI objects on layer 5 leave out their position. A missing sprite shows
                        // an empty name.
                        screen["sprite " + o.name] = r.sprite?.name + (o.layer == 5 ? "" : " at " + o.transform.position);
                        break;
                    case CanvasGroup g:
                        // There is one fade key, so if several canvas groups are active, the last
                        // one read wins.
                        screen["fade"] = g.alpha.ToString("0.##");
                        break;
                    case Tilemap map:
                        screen["tiles " + o.name] = string.Join(" ", map.tiles.Keys.Select(p => $"({p.x}, {p.y})"));
                        break;
                    case Animator a:
                        foreach (var (key, value) in a.parameters)
                            screen[$"{o.name} {key}"] = value is float f ? f.ToString("0.##") : value.ToString();
                        break;
                    case TMP_Dropdown d:
                        screen["dropdown " + o.name] = d.value.ToString();
                        break;
                }
        // Takes the first Player-tagged object even if it is inactive.
        var player = Engine.Objects.FirstOrDefault(o => o.CompareTag("Player"));
        if (player != null)
            screen["player"] = player.transform.position.ToString();
        return screen;
    }
}

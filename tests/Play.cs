using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the example's scenes and command runner, as a user types it, and reads
/// the screen back. Each Play is a fresh launch.
/// </summary>
public class Play
{
    private readonly Game game;

    /// <summary>What the commands printed since the last Fresh.</summary>
    public string Output = "";

    public Play(int scene)
    {
        Console.SetError(TextWriter.Null);
        // A new process starts the scripts' static fields at their defaults.
        foreach (var field in typeof(QuestManager).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
            if (!field.IsLiteral && !field.IsInitOnly)
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        game = new Game(scene);
        Do("wait 0.02");
    }

    public Play Do(params string[] commands)
    {
        foreach (var command in commands)
            Output += game.Run(command);
        return this;
    }

    public Play Fresh()
    {
        Output = "";
        return this;
    }

    public string this[string key] => Game.Screen().GetValueOrDefault(key);

    public static GameObject Find(string name) => Engine.Objects.First(o => o.name == name);

    public Vector3 At => Find("Player").transform.position;

    private static string Text(string name) => Find(name).GetComponent<TextMeshProUGUI>().text;

    /// <summary>Clicks until the dialogue box closes or the painting's choices show; each line shown, with its speaker.</summary>
    public List<string> Talk()
    {
        var lines = new List<string>();
        for (int i = 0; i < 300 && this["sprite Dialog/Box"] != null && this["sprite Rainbow"] == null; i++)
        {
            var line = $"{Text("Dialog/Speaker")}: {Text("Dialog/Text")}";
            if (lines.LastOrDefault() != line)
                lines.Add(line);
            Do("click");
        }
        return lines;
    }

    /// <summary>Walks across, then up or down, to the point.</summary>
    public Play Go(float x, float y)
    {
        Do($"move {Math.Sign(x - At.x)} 0 {Math.Abs(x - At.x) / 5:0.00}", "wait 0.02");
        return Do($"move 0 {Math.Sign(y - At.y)} {Math.Abs(y - At.y) / 5:0.00}", "wait 0.02");
    }

    /// <summary>Walks into a passage and waits for the fade.</summary>
    public Play Through(float x, float y) => Go(x, y).Do("wait 1");

    public List<string> Ask(float x, float y) => Go(x, y).Do("press E").Talk();

    /// <summary>Past the opening line; on Day 1 the journal is picked up too.</summary>
    public Play Begin()
    {
        Do("wait 0.5").Talk();
        if (Engine.Objects.Any(o => o.name == "JournalItem"))
            Ask(0, 202.5f);
        return this;
    }

    /// <summary>From the room to the main street, past the parents' line on Day 3.</summary>
    public Play ToMain()
    {
        Through(0, 196.5f).Talk();
        return Through(-66, 2);
    }

    public Play Enter(float door) => Go(door, 2).Through(door, 4.5f);

    /// <summary>From an interior back to the main street.</summary>
    public Play Leave() => Through(0, MathF.Round(At.y / 100) * 100 - 3.5f);

    public Play Chef()
    {
        Enter(10).Ask(0, 403);
        Leave().Go(5, -2).Do("press E").Go(25, -2).Do("press E").Enter(10).Ask(0, 403);
        return Leave();
    }

    public Play Aiko()
    {
        Enter(20).Ask(0, 503);
        Do("click", "mouse 1000 0", "click").Talk();
        return Leave();
    }

    public Play Amacha()
    {
        Ask(15, -2);
        Ask(45, -2);
        return this;
    }

    /// <summary>Takes each mask in turn to the table; the lines that follow the fifth.</summary>
    public List<string> PlaceMasks(params int[] order)
    {
        foreach (var mask in order)
            Go(2 + 2 * mask, 600).Do("press E").Go(-6, 600).Do("press E");
        return Talk();
    }

    public Play Masks()
    {
        Enter(30).Ask(0, 603);
        if (QuestManager.inHiganbanaQuest)
            PlaceMasks(1, 2, 3, 4, 5);
        return Leave();
    }

    /// <summary>The four quests done and the closing line showing.</summary>
    public static Play AllQuestsDone(int scene) => new Play(scene).Begin().ToMain().Chef().Aiko().Masks().Amacha().Do("wait 1.2");
}

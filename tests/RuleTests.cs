using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The rules the jobs rest on, and the three slips mended in the scripts.</summary>
public class RuleTests
{
    /// <summary>Columns from to to of one conversation's rows, as the placeholder lines name them.</summary>
    private static List<string> Lines(string speaker, string npc, int from, int to, bool npcFirst, bool narration = true)
    {
        var lines = new List<string>();
        for (int i = from; i <= to; i++)
        {
            var pair = new[] { $"{speaker}: {npc}Lines {i}", $"Moriko: playerTo{char.ToUpper(npc[0])}{npc[1..]}Lines {i}" };
            lines.AddRange(npcFirst ? pair : pair.Reverse());
            if (narration)
                lines.Add($": {npc}Narration {i}");
        }
        return lines;
    }

    [Theory]
    [InlineData(1, 7, 9, 12, 5)]
    [InlineData(2, 8, 9, 13, 6)]
    [InlineData(3, 9, 10, 14, 10)]
    public void ConversationsFollowTheDaysColumnsSpeakersAndOrderSkippingEmptyCells(int scene, int chiyoTo, int satoFrom, int satoTo, int chefTo)
    {
        var day = new Play(scene).Begin().ToMain();
        Assert.Equal(Lines("Madam Chiyo", "teashop", 0, chiyoTo, true), day.Ask(15, -2));
        Assert.Equal(Lines("Mr Sato", "teashop", satoFrom, satoTo, false), day.Ask(45, -2));
        DialogArrayInitialisation.npcDialogue[0, 2] = "";
        var chef = Lines("Chef Kenji", "chef", 0, chefTo, true, false).Where(line => line != "Chef Kenji: chefLines 2");
        Assert.Equal(chef, day.Enter(10).Ask(0, 403));
    }

    [Fact]
    public void TsubakiChoiceIgnoresClicksOffTheThreeOptions()
    {
        var day = new Play(2).Begin().ToMain().Enter(20);
        day.Ask(0, 503);
        day.Do("mouse 1010 -5", "click 3");
        Assert.Equal(("painting at (4, 504)", "Rainbow"), (day["sprite Painting"], day["sprite Rainbow"]));
        Assert.StartsWith("flowerPaintingSprite", day.Do("mouse 1004 0", "click")["sprite Painting"]);
    }

    [Fact]
    public void WrongMaskOrderSaysSoAndPutsTheMasksBack()
    {
        var day = new Play(1).Begin().ToMain().Enter(30);
        day.Ask(0, 603);
        var lines = new List<string> { "Master Jiro: maskshopLines 7", "Moriko: playerToMaskshopLines 7", ": maskshopNarration 7" };
        Assert.Equal(lines, day.PlaceMasks(2, 1, 3, 4, 5));
        Assert.All(Enumerable.Range(1, 5), i => Assert.Equal($"Mask{i} at ({2 + 2 * i}, 600)", day[$"sprite Mask{i}"]));
        Assert.False(QuestManager.higanbanaQuestComplete);
        day.PlaceMasks(1, 2, 3, 4, 5);
        Assert.True(QuestManager.higanbanaQuestComplete);
    }

    [Fact]
    public void ShutPassagesSayTheirLineWithoutAFade()
    {
        var day = new Play(1).Do("wait 0.5");
        day.Talk();
        void Shut(float x, float y, int line)
        {
            Assert.Equal(new List<string> { $"Moriko: playerSingleDialogue {line}" }, day.Go(x, y).Talk());
            Assert.Equal("0", day["fade"]);
            Assert.True(Math.Abs(day.At.x - x) + Math.Abs(day.At.y - y) < 1);
        }
        Shut(0, 196.5f, 4);
        day.Go(0, 202.5f).Do("press E").Talk();
        day.ToMain();
        Shut(59.7f, 2, 5);
        Shut(50, 4.5f, 6);
        day.Through(40, -4.6f);
        Shut(40, -26.5f, 7);
    }

    [Fact]
    public void PassagesKeepYOrKeepXOrLandExactly()
    {
        var day = new Play(2).Begin().Through(0, 196.5f);
        Assert.Equal(-80, day.At.x);
        Assert.Equal(2, day.At.y, 0.15);
        var y = day.Go(-70, 3.3f).At.y;
        Assert.Equal(y, day.Through(-66, y).At.y);
        Assert.Equal(2, day.At.x, 0.15);
        var x = day.Go(38.7f, 3.3f).At.x;
        Assert.Equal(x, day.Through(x, -4.6f).At.x);
        Assert.Equal(-12, day.At.y, 0.15);
    }

    [Fact]
    public void SatoCompletesTheAmachaQuestOnlyOnce()
    {
        var day = new Play(2).Begin().ToMain().Amacha().Do("wait 3", "press E");
        Assert.Null(day["sprite Dialog/Box"]);
        Assert.Equal(1, QuestManager.completedQuestCount);
    }

    [Fact]
    public void Day3ParentsLinePlaysOnlyOnTheFirstExitFromTheRoom()
    {
        var day = new Play(3).Do("wait 0.5");
        day.Talk();
        Assert.Equal(new List<string> { "Moriko: playerSingleDialogue 9" }, day.Through(0, 196.5f).Talk());
        Assert.Empty(day.Through(-80, 4.5f).Through(0, 196.5f).Talk());
    }

    [Fact]
    public void Day3GraveyardExitStaysShut()
    {
        var day = Play.AllQuestsDone(3);
        day.Talk();
        Assert.DoesNotContain("fade", day.Through(59.7f, 2).Fresh().Through(99.5f, 2).Output);
        Assert.Equal(99.5, day.At.x, 0.05);
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using Xunit;

/// <summary>One test a job of DESIGN.md's list, played from the job's build scene.</summary>
public class JobTests
{
    [Fact]
    public void MenuPlaysMusicHoversAndOpensDay1OrQuits()
    {
        var menu = new Play(0);
        Assert.Contains("sound: menuMusic", menu.Output);
        Assert.Equal("hoverSprite", menu.Do("mouse 0 1")["sprite Play"]);
        Assert.Contains("sound: playAudioClip", menu.Do("click", "wait 0.6").Output);
        Assert.Equal("Menu", menu["scene"]);
        Assert.Equal("SampleScene", menu.Do("wait 0.4")["scene"]);

        var quit = new Play(0).Do("mouse 0 -1", "click", "wait 0.6");
        Assert.Contains("sound: quitAudioClip", quit.Output);
        Assert.False(Application.quitting);
        Assert.EndsWith("the game quits\n", quit.Do("wait 0.4").Output);
    }

    [Theory]
    [InlineData(1, "Day 1")]
    [InlineData(2, "Day 2")]
    [InlineData(3, "Day 3")]
    public void DayTitleShowsForThreeSeconds(int scene, string title)
    {
        var day = new Play(scene).Do("wait 2.9");
        Assert.Equal(title, day["text DayCounter/Text"]);
        Assert.Null(day.Do("wait 0.2")["text DayCounter/Text"]);
    }

    [Fact]
    public void ObjectiveShowsForThreeSecondsAndAgainOnTab()
    {
        var day = new Play(1).Begin().ToMain().Enter(10).Go(0, 403).Do("press E");
        Assert.Equal("Collect Shungiku for Chef Kenji", day["text Objective/Text"]);
        Assert.Null(day.Do("wait 3")["text Objective/Text"]);
        Assert.Equal("Collect Shungiku for Chef Kenji", day.Do("press Tab")["text Objective/Text"]);
        // A new objective replaces the one on screen.
        var atelier = new Play(1).Begin().ToMain().Enter(20).Go(0, 503).Do("press Tab", "press E");
        Assert.Equal("Help Aiko with her painting", atelier["text Objective/Text"]);
    }

    [Fact]
    public void OpeningLineIsTypedAndClickedThroughWhileMovementIsFrozen()
    {
        var day = new Play(1).Do("wait 0.26");
        Assert.Null(day["sprite Dialog/Box"]);
        day.Do("wait 0.2");
        Assert.Equal("Moriko", day["text Dialog/Speaker"]);
        Assert.InRange(day["text Dialog/Text"].Length, 2, 5);
        Assert.Equal(0, day.Do("move 1 0 0.5", "wait 0.02").At.x);
        Assert.Equal("playerSingleDialogue 0", day.Do("click")["text Dialog/Text"]);
        Assert.NotNull(day["sprite Dialog/Box"]);
        Assert.Null(day.Do("click")["sprite Dialog/Box"]);
    }

    [Fact]
    public void ShungikuBundlesAppearAreTakenAndUnlockCard0()
    {
        var day = new Play(1).Begin().ToMain();
        Assert.Null(day["sprite Shungiku"]);
        Assert.Equal("Chef Kenji: chefLines 0", day.Enter(10).Ask(0, 403)[0]);
        Assert.NotNull(day["sprite Shungiku2"]);
        day.Leave().Go(25, -2).Do("press E");
        Assert.Null(day["sprite Shungiku2"]);
        Assert.NotNull(day["sprite Shungiku"]);
        Assert.Null(day.Go(5, -2).Do("press E")["sprite Shungiku"]);
        Assert.Equal("Moriko: playerToChefLines 6", day.Enter(10).Ask(0, 403)[0]);
        Assert.Equal("shungikuUnlocked", day.Do("press J")["sprite shungikuCard"]);
    }

    [Fact]
    public void TsubakiChoiceSetsThePaintingAndUnlocksCard1()
    {
        var day = new Play(1).Begin().ToMain().Enter(20);
        day.Ask(0, 503);
        Assert.NotNull(day["sprite Rainbow"]);
        Assert.StartsWith("waterfallPaintingSprite", day.Do("click", "mouse 1002 0", "click")["sprite Painting"]);
        Assert.Null(day["sprite Rainbow"]);
        Assert.Equal("Aiko: atelierLines 6", day.Talk()[0]);
        Assert.Equal("tsubakiUnlocked", day.Do("press J")["sprite tsubakiCard"]);
    }

    [Fact]
    public void AmachaIsAskedByTheTeaLadyAndCompletedAtSato()
    {
        var day = new Play(1).Begin().ToMain();
        Assert.Equal("Madam Chiyo: teashopLines 0", day.Ask(15, -2)[0]);
        Assert.Contains("Mr Sato: teashopLines 9", day.Ask(45, -2));
        Assert.Equal("amachaUnlocked", day.Do("press J")["sprite amachaCard"]);
    }

    [Fact]
    public void HiganbanaCompletesWithTheMasksInOrder()
    {
        var day = new Play(1).Begin().ToMain().Enter(30);
        day.Ask(0, 603);
        Assert.Equal("Master Jiro: maskshopLines 8", day.PlaceMasks(1, 2, 3, 4, 5)[0]);
        Assert.Equal("Mask5 at (-4, 602)", day["sprite Mask5"]);
        Assert.Equal("higanbanaUnlocked", day.Do("press J")["sprite higanbanaCard"]);
    }

    [Fact]
    public void AllFourQuestsBringTheClosingLineAndOpenTheGraveyard()
    {
        var day = Play.AllQuestsDone(1);
        Assert.Equal("Go to graveyard", day["text Objective/Text"]);
        Assert.Equal(new List<string> { "Moriko: playerSingleDialogue 8" }, day.Talk());
        Assert.Equal(102, day.Through(59.7f, 2).At.x, 0.15);
    }

    [Fact]
    public void MournerOpensTheForestToTheNextDay()
    {
        var day = Play.AllQuestsDone(1);
        day.Talk();
        Assert.Equal("Mourner: mournerLines 0", day.Through(59.7f, 2).Ask(110, 2)[0]);
        Assert.Null(day.Do("press E")["sprite Dialog/Box"]);
        Assert.Equal("Go to the forest", day.Do("press Tab")["text Objective/Text"]);
        Assert.Equal("Day 2", day.Through(99.5f, 2).Go(50, 2).Through(50, 4.5f)["scene"]);
    }

    [Fact]
    public void Day3EndsWithTheBouquetTheEndingLineAndTheMenu()
    {
        var day = Play.AllQuestsDone(3);
        day.Talk();
        Assert.Contains("sound: endMusic", day.Fresh().Through(59.7f, 2).Output);
        Assert.Equal(new[] { "Moriko: playerToGhostLines 0", "The Son: ghostLines 0" }, day.Ask(120, 2).Take(2));
        Assert.Null(day.Do("press E")["sprite Dialog/Box"]);
        Assert.Null(day.Go(110, 2).Do("press E", "wait 5.6")["sprite Bouquet"]);
        Assert.NotNull(day.Do("wait 0.4")["sprite Bouquet"]);
        Assert.Equal(": playerSingleDialogue 10", day.Talk().Last());
        Assert.Equal("Menu", day["scene"]);
    }

    [Fact]
    public void JournalIsPickedUpThenToggledByJOrItsButtons()
    {
        var day = new Play(1).Do("wait 0.5");
        day.Talk();
        Assert.Null(day.Do("press J")["sprite Journal"]);
        day.Go(0, 202.5f).Do("press E");
        Assert.Null(day["sprite JournalItem"]);
        Assert.Null(day.Do("press J")["sprite Journal"]);
        Assert.Equal(new List<string> { "Moriko: playerSingleDialogue 2", "Moriko: playerSingleDialogue 3" }, day.Talk());
        Assert.Equal("journal", day.Fresh().Do("press J")["sprite Journal"]);
        Assert.Contains("sound: journalOpen", day.Output);
        Assert.Equal(0, day.Do("move 1 0 1", "wait 0.02").At.x);
        Assert.Null(day.Do("press J")["sprite Journal"]);
        Assert.Equal("journal", day.Do("mouse 1000 10", "click")["sprite Journal"]);
        Assert.Null(day.Do("mouse 1014 12", "click")["sprite Journal"]);
    }

    [Fact]
    public void ToastFollowsEachFinishedQuestForThreeSeconds()
    {
        var day = new Play(3).Begin().ToMain().Enter(30);
        day.Ask(0, 603);
        Assert.True(QuestManager.higanbanaQuestComplete);
        Assert.Equal("My journal has been updated!", day["text Toast/Text"]);
        Assert.Null(day.Do("wait 3")["text Toast/Text"]);
    }

    [Fact]
    public void PassageFadesToBlackMovesThenFadesBackWithTheDoorSound()
    {
        var day = new Play(2).Begin().Go(0, 196.5f);
        Assert.NotEqual("0", day["fade"]);
        var frames = Enumerable.Range(0, 60).Select(_ => (fade: day.Do("move 1 0 0.02")["fade"], at: day.At)).ToList();
        var arrival = frames.FindIndex(f => f.at.y < 100);
        Assert.Equal("1", frames[arrival - 1].fade);
        Assert.All(frames.Take(arrival), f => Assert.Equal(0, f.at.x));
        Assert.Equal(-80, frames[arrival].at.x);
        Assert.Equal("0", day["fade"]);
        Assert.Contains("sound: doorOpen", day.Output);
    }

    [Fact]
    public void AxesMoveThePlayerAtMoveSpeedAndSetTheAnimator()
    {
        var day = new Play(2).Begin().Do("move 1 0 1", "wait 0.02");
        Assert.Equal(5, day.At.x, 0.01);
        Assert.Equal("2", day["Player IdleDirection"]);
        day.Do("move -1 1 0.4");
        Assert.Equal(("-0.71", "0.71", "True"), (day["Player Horizontal"], day["Player Vertical"], day["Player IsMoving"]));
        day.Do("wait 0.02");
        Assert.Equal(5 - MathF.Sqrt(2), day.At.x, 0.01);
        Assert.Equal(200 + MathF.Sqrt(2), day.At.y, 0.01);
        Assert.Equal(("False", "1"), (day["Player IsMoving"], day["Player IdleDirection"]));
    }

    [Fact]
    public void InteractionNeedsTheTriggerAndEOrAClickOnTheObject()
    {
        var day = new Play(2).Begin().ToMain().Go(15, 0.5f).Do("press E", "mouse 15 -2", "click");
        Assert.Null(day["sprite Dialog/Box"]);
        Assert.Equal("Madam Chiyo", day.Go(15, -2).Do("click")["text Dialog/Speaker"]);
    }

    [Fact]
    public void HoverSetsCursorAndPointerOverWorldAndUIObjectsUntilExitOrHidden()
    {
        var day = new Play(1).Do("wait 0.5");
        day.Talk();
        day.Do("mouse 0 203");
        Assert.Equal(("cursorSpriteHover", "Interactable/Journal"), (day["cursor"], MouseHover.GetPointer()));
        day.Go(0, 202.5f).Do("press E");
        Assert.Equal(("cursorSpriteDefault", ""), (day["cursor"], MouseHover.GetPointer()));
        day.Do("mouse 1000 10");
        Assert.Equal(("cursorSpriteHover", "Journal/Open"), (day["cursor"], UIMouseHover.GetPointer()));
        day.Do("mouse 1000 30");
        Assert.Equal(("cursorSpriteDefault", ""), (day["cursor"], UIMouseHover.GetPointer()));
        Assert.False(UIMouseHover.hoveringUI);
    }

    [Fact]
    public void IndicatorShowsAboveTheObjectWhileInItsTrigger()
    {
        var day = new Play(2).Begin().ToMain();
        Assert.Null(day["sprite Indicator"]);
        Assert.Equal("indicator at (15, -1)", day.Go(15, -2)["sprite Indicator"]);
        Assert.Null(day.Go(15, 2)["sprite Indicator"]);
    }

    [Fact]
    public void MaskShopDoorOpensWhileThePlayerIsNear()
    {
        var day = new Play(2).Begin().ToMain().Go(30, 3.5f);
        Assert.Equal("True", day["MaskshopDoor inDistance"]);
        Assert.Equal("False", day.Go(30, 2)["MaskshopDoor inDistance"]);
    }

    [Fact]
    public void RipplesComeEveryOneAndAHalfSecondsAndGo()
    {
        var day = new Play(2);
        var tiles = Play.Find("Water").GetComponent<Tilemap>().tiles;
        var first = Assert.Single(tiles).Key;
        day.Do("wait 1.46");
        Assert.Single(tiles);
        day.Do("wait 0.9");
        Assert.Contains(first, tiles.Keys);
        day.Do("wait 0.04");
        Assert.DoesNotContain(first, tiles.Keys);
        int appeared = 0;
        for (int i = 0; i < 1500; i++)
        {
            var before = tiles.Keys.ToList();
            day.Do("wait 0.02");
            appeared += tiles.Keys.Count(k => !before.Contains(k));
            Assert.InRange(tiles.Count, 1, 2);
            Assert.All(tiles.Keys, k => Assert.True(k.x >= 32 && k.x <= 63 && k.y >= -26 && k.y <= -8));
        }
        Assert.InRange(appeared, 18, 20);
    }

    [Fact]
    public void DropdownSampleAsksForAChoiceFirst()
    {
        var sample = new Play(4).Do("mouse 0 -2", "click");
        Assert.Equal("Error: Please make a selection", sample["text Text"]);
        sample.Do("select DropdownWithPlaceholder 2", "select DropdownWithoutPlaceholder 1", "click");
        Assert.Equal("Selected values:\n1 - 2", sample["text Text"]);
    }
}

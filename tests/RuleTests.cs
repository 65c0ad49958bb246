/*
 * Checks game rules on grids built with Play.Empty and Play.Crate: pushing at head height and at
 * the edge, when a jump is refused, smashing a crate from below, when a full row counts, and which
 * column a crane picks.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests
{
    [Fact]
    public void PushesACrateAtHeadHeightButNoneAgainstTheEdge()
    {
        var gui = Play.Empty();
        var head = Play.Crate(6, 1);
        // The crate at head height moves to (7, 1) as soon as the push starts. Against the right
        // edge at column 11, neither the crate nor the player moves.
        Play.Run("right");
        Assert.Same(head, Boxes.Matrix[7, 1]);
        Assert.Equal(new Matrix(6, 0), gui.Player.Move.CurrentPosition);
        Play.Run("wait 40");
        Play.Place(gui.Player, 10, 0);
        var edge = Play.Crate(11, 1);
        Play.Run("right");
        Assert.Equal(11, edge.Move.CurrentPosition.x);
        Assert.Equal(new Matrix(10, 0), gui.Player.Move.CurrentPosition);
    }

    [Fact]
    public void AJumpIsRefusedUnderACrateTooCloseAndAllowedInRowFive()
    {
        var gui = Play.Empty();
        Play.Crate(5, 3);
        // The crate falls 0.005 a frame from 0.48: after 24 frames it is 0.045 above the head.
        Play.Run("wait 24");
        // OnClickUp is called directly, as the up button would call it. With the crate that close
        // the jump is refused, yet a player in row 5 may jump.
        gui.OnClickUp(null, EventArgs.Empty);
        Assert.Equal(MoveDirection.None, gui.Player.Move.Moving);
        gui = Play.Empty();
        Play.Place(gui.Player, 5, 5);
        gui.OnClickUp(null, EventArgs.Empty);
        Assert.Equal(MoveDirection.Up, gui.Player.Move.Moving);
    }

    [Fact]
    public void ACrateFallingOnAJumpingPlayerIsSmashedAndOneBesideHimPasses()
    {
        var gui = Play.Empty();
        var crate = Play.Crate(5, 3);
        Play.Crate(6, 3);
        Play.Run("wait 1");
        // Jumping into the crate falling above him destroys it, which Unity reports as == null;
        // this adds to the score and leaves him alive. The crate at (6, 3) falls on to (6, 0).
        gui.OnClickUp(null, EventArgs.Empty);
        Play.Run("wait 100");
        Assert.True(crate == null);
        Assert.Equal("14", gui.ScoreText.text);
        Assert.False(gui.Player.IsDead);
        Assert.NotNull(Boxes.Matrix[6, 0]);
    }

    [Fact]
    public void ACrateStillMovingThroughRowZeroDoesNotCountItFull()
    {
        var gui = Play.Empty();
        Play.Place(gui.Player, 5, 1);
        for (int x = 0; x < 11; x++)
            Play.Crate(x, 0);
        Play.Crate(6, 1);
        // Like a crate from a crane, it has not landed yet.
        Play.Crate(11, 2).IsFall = false;
        Play.Run("wait 20", "right", "wait 40");
        Assert.True(Boxes.Matrix[7, 1].IsFall);
        Assert.Equal("0", gui.ScoreText.text);
        Play.Run("wait 20");
        Assert.Equal("36", gui.ScoreText.text);
    }

    [Fact]
    public void TheHookDropsIntoAnOpenColumnAndAvoidsOneAlreadyAimedAt()
    {
        var gui = Play.Empty();
        // Every column except 2 holds five crates and column 7 holds only four, so 2 and 7 are the
        // shorter columns. The pick is repeated ten times because it may be random; with 7 already
        // claimed in FreeBoxes, the hook must choose 2 each time.
        foreach (var x in Enumerable.Range(0, 12).Where(x => x != 2))
            for (int y = 0; y < (x == 7 ? 4 : 5); y++)
                Play.Crate(x, y);
        for (int i = 0; i < 10; i++)
        {
            // Another crane's crate is already on its way to column 7.
            Boxes.FreeBoxes.Clear();
            Boxes.FreeBoxes.Add(7);
            gui.Hook1._startMatch();
            Assert.Equal(new[] { 2, 7 }, gui.Hook1.AllColumns);
            Assert.Equal(2, gui.Hook1.FreeBoxPos.x);
        }
    }

    [Fact]
    public void DeathEndsTheOriginalMatchAfterASecond()
    {
        var gui = Play.Empty("ver_original");
        Play.Crate(5, 3);
        // Waits up to 100 frames for the death. Time then runs at 1 for another 50 frames and has
        // stopped 15 frames later.
        for (int i = 0; i < 100 && !gui.Player.IsDead; i++)
            Play.Run("wait 1");
        Play.Run("wait 50");
        Assert.Equal(1f, Time.timeScale);
        Play.Run("wait 15");
        Assert.Equal(0f, Time.timeScale);
    }
}

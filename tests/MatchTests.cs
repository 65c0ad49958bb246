/*
 * Drives whole matches through the Play helpers and Host commands, checking how a match starts,
 * the cranes, falling crates, player moves, row clearing, death and the saved high score. Each
 * test begins with Play.Start or Play.Empty, which reset shared static state such as Boxes.Matrix,
 * so the tests rely on running one at a time. Waits count frames, and one grid cell is 0.16 world
 * units, so cell (4, 0) sits at x 0.64.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void PickingAModeStartsANewMatchOnRandomStacks()
    {
        var gui = Play.Start();
        Play.Run("ver_fast", "wait 400");
        gui.AddScore(9);
        Play.Run("escape", "ver_original", "wait 1");
        // The score of 9 earned in fast mode must not carry over: choosing a mode from the menu
        // starts again at "0", with Original kept in Global.Ver and time at full speed.
        Assert.Equal(RestartVer.Original, Global.Ver);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(gui.Buttons.activeSelf && gui.HighScore.activeSelf && !gui.Splash.activeSelf);
        Assert.Equal("0", gui.ScoreText.text);
        // Every tagged crate must sit in Boxes.Matrix at its own cell, and the matrix must hold no
        // other crates, so both the count and each crate's identity are checked.
        var crates = GameObject.FindGameObjectsWithTag("Box").Select(c => c.GetComponent<Box>()).ToList();
        Assert.Equal(crates.Count, Boxes.Matrix.Cast<Box>().Count(b => b != null));
        Assert.All(crates, c => Assert.Same(c, Boxes.GetBox(c.Move.CurrentPosition)));
        var feet = gui.Player.Move.CurrentPosition;
        // The player starts on top of the tallest stack: for each of the 12 columns the filled
        // cells in rows 0 to 6 are counted, and the largest count is the expected row.
        Assert.Equal(Enumerable.Range(0, 12).Max(x => Enumerable.Range(0, 7).Count(y => Boxes.Matrix[x, y] != null)), feet.y);
        Assert.Null(Boxes.GetBox(feet));
        // Fast mode runs at a time scale of 0.15, against 1 for the original mode.
        Play.Run("escape", "ver_fast");
        Assert.Equal(0.15f, Time.timeScale);
    }

    [Fact]
    public void CranesCarryACrateAcrossAndDropItIntoAnOpenColumn()
    {
        var gui = Play.Start();
        Play.Run("ver_fast", "wait 1");
        var hook = gui.Hook1;
        // Polls for at most 1000 frames until the hook lets go of its crate, so a stalled crane
        // fails the asserts instead of hanging the test.
        for (int i = 0; i < 1000 && !hook.IsFreeBox; i++)
            Play.Run("wait 1");
        var crate = hook.InstantiateBox;
        Assert.Contains(hook.FreeBoxPos.x, hook.AllColumns);
        // A released crate is placed at its target column times Global.Step and reparented to the
        // game, and its column is claimed in Boxes.FreeBoxes.
        Assert.Equal(hook.FreeBoxPos.x * Global.Step, crate.transform.position.x);
        Assert.Same(gui.Game.transform, crate.transform.parent);
        Assert.Contains(hook.FreeBoxPos.x, Boxes.FreeBoxes);
        // After the drop the hook makes a new crate, which hangs under the hook with FreeBoxPos
        // row 6.
        for (int i = 0; i < 1000 && hook.InstantiateBox == crate; i++)
            Play.Run("wait 1");
        Assert.Same(hook.transform, hook.InstantiateBox.transform.parent);
        Assert.Equal(6, hook.FreeBoxPos.y);
    }

    [Fact]
    public void ACrateFallsCellByCellAndRestsOnTheStack()
    {
        Play.Empty();
        Play.Crate(3, 0);
        var crate = Play.Crate(3, 4);
        // The crate starting at (3, 4) above the crate at (3, 0) is in row 2 after 40 frames, with
        // its old cell already empty. It comes to rest at (3, 1), whose y is 1 × 0.16.
        Play.Run("wait 40");
        Assert.Equal(2, crate.Move.CurrentPosition.y);
        Assert.Null(Boxes.Matrix[3, 4]);
        Play.Run("wait 200");
        Assert.Same(crate, Boxes.Matrix[3, 1]);
        Assert.Null(Boxes.Matrix[3, 2]);
        Assert.Equal(0.16f, crate.transform.position.y);
        Assert.Equal(MoveDirection.None, crate.Move.Moving);
    }

    [Fact]
    public void ThePlayerWalksLooksThatWayAndFallsOffAStack()
    {
        var gui = Play.Empty();
        Play.Crate(5, 0);
        Play.Place(gui.Player, 5, 1);
        Play.Run("left");
        Assert.Equal(MoveDirection.Left, gui.Player.CurrentLook);
        // The cell changes as soon as the step starts. The fall off the crate to row 0 follows
        // within 80 frames and ends at x 4 × 0.16 = 0.64.
        Assert.Equal(new Matrix(4, 1), gui.Player.Move.CurrentPosition);
        Play.Run("wait 80");
        Assert.Equal(new Matrix(4, 0), gui.Player.Move.CurrentPosition);
        Assert.Equal(new Vector2(0.64f, 0), (Vector2)gui.Player.transform.position);
    }

    [Fact]
    public void ThePlayerPushesASingleCrateButNotOneWithACrateOnTop()
    {
        var gui = Play.Empty();
        var crate = Play.Crate(6, 0);
        // The player at (5, 0) walks into the crate at (6, 0), pushes it to (7, 0) and takes its
        // cell.
        Play.Run("right", "wait 40");
        Assert.Same(crate, Boxes.Matrix[7, 0]);
        Assert.Equal(new Matrix(6, 0), gui.Player.Move.CurrentPosition);
        Assert.Equal(7 * 0.16f, crate.transform.position.x);
        // With a crate on top, the second push fails and leaves both the crate and the player
        // where they were.
        Play.Crate(7, 1);
        Play.Run("right", "wait 40");
        Assert.Same(crate, Boxes.Matrix[7, 0]);
        Assert.Equal(new Matrix(6, 0), gui.Player.Move.CurrentPosition);
    }

    [Fact]
    public void AJumpRisesAndFallsBackAndASideTapWhileRisingMovesAfter()
    {
        var gui = Play.Empty();
        Play.Run("up");
        Assert.Equal(MoveDirection.Up, gui.Player.Move.Moving);
        // A jump claims the cell above at once, and the player is back in row 0 within 80 frames.
        // A right tap 5 frames into a rise is carried out after landing and ends one cell to the
        // right.
        Assert.Equal(new Matrix(5, 1), gui.Player.Move.CurrentPosition);
        Play.Run("wait 80");
        Assert.Equal(new Matrix(5, 0), gui.Player.Move.CurrentPosition);
        Play.Run("up", "wait 5", "right", "wait 100");
        Assert.Equal(new Matrix(6, 0), gui.Player.Move.CurrentPosition);
    }

    [Fact]
    public void ADiagonalJumpGoesUpAndAside()
    {
        var gui = Play.Empty();
        Play.Run("up_right");
        Assert.Equal(MoveDirection.UpRight, gui.Player.Move.Moving);
        Assert.Equal(MoveDirection.Right, gui.Player.CurrentLook);
        // A diagonal jump claims the cell up and to the right and turns the player that way.
        // Landing at (6, 0) puts him at x 6 × 0.16 = 0.96.
        Assert.Equal(new Matrix(6, 1), gui.Player.Move.CurrentPosition);
        Play.Run("wait 120");
        Assert.Equal(new Vector2(0.96f, 0), (Vector2)gui.Player.transform.position);
        Play.Run("up_left", "wait 120");
        Assert.Equal(new Matrix(5, 0), gui.Player.Move.CurrentPosition);
    }

    [Fact]
    public void AFullBottomRowExplodesOnceForThreePointsACrate()
    {
        var gui = Play.Empty();
        Play.Place(gui.Player, 5, 1);
        for (int x = 0; x < 11; x++)
            Play.Crate(x, 0);
        Play.Crate(11, 2);
        // Lands first and rests above the row while the last crate still falls.
        Play.Crate(3, 2);
        Play.Run("wait 80");
        Assert.Equal("36", gui.ScoreText.text);
        Assert.NotNull(GameObject.Find("box_destroy"));
        // The explosion object is gone after 400 more frames and the score is unchanged, so the
        // row paid only once.
        Play.Run("wait 400");
        Assert.Null(GameObject.Find("box_destroy"));
        Assert.Equal("36", gui.ScoreText.text);
    }

    [Fact]
    public void ACrateOnTheHeadKillsAndEndsTheMatch()
    {
        var gui = Play.Empty();
        gui.AddScore(5);
        // A crate three cells above the player at (5, 0) lands on his head within 40 frames. Start
        // cleared the saved prefs, so the score of 5 becomes the saved high score.
        Play.Crate(5, 3);
        Play.Run("wait 40");
        Assert.True(gui.Player.IsDead);
        Assert.Equal(Animator.StringToHash("Base.Dead"), gui.Player._animator.GetCurrentAnimatorStateInfo(0).nameHash);
        Assert.True(gui.Score.activeSelf);
        Assert.Equal(5, PlayerPrefs.GetInt("score", 0));
        // In fast mode time keeps running at 0.15 for a while after death, and stops within 100
        // more frames.
        Assert.Equal(0.15f, Time.timeScale);
        Play.Run("wait 100");
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void ACrateRestingInRowFiveEndsTheMatchASecondLater()
    {
        var gui = Play.Empty("ver_original");
        // Column 3 holds rows 0 to 4, so the crate from row 6 comes to rest in row 5. Time is
        // still running after 110 frames and has stopped by 170.
        for (int y = 0; y < 5; y++)
            Play.Crate(3, y);
        Play.Crate(3, 6);
        Play.Run("wait 110");
        Assert.Equal(1f, Time.timeScale);
        Play.Run("wait 60");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.Player.IsDead && gui.Score.activeSelf);
    }

    [Fact]
    public void ABeatenHighScoreIsKeptForTheNextStart()
    {
        var gui = Play.Empty();
        // The saved 10 is beaten by 20, and the new value must be read back when Play.Start keeps
        // the prefs file.
        PlayerPrefs.SetInt("score", 10);
        gui.AddScore(20);
        gui.PlayerDead();
        Assert.Equal("20", gui.HighScoreText.text);
        gui = Play.Start(keepPrefs: true);
        Assert.Equal("20", gui.HighScoreText.text);
    }
}

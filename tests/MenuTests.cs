/*
 * Checks the pause and restart dialogs, the escape key, ads shown through Chartboost events, and
 * the sprite buttons, each test starting from a fresh Play.Start or Play.Empty. Time.timeScale
 * shows what is running: 0 while stopped and 0.15 in fast mode.
 */
using System.Collections.Generic;
using ChartboostSDK;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void PauseStopsTimeAndShowsTheScoreButNotWhileDead()
    {
        var gui = Play.Start();
        // Pause stops time and shows the score and clock panels, and pausing again restores fast
        // speed. After death, pause changes nothing.
        Play.Run("ver_fast", "pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.Score.activeSelf && gui.Clock.activeSelf);
        Play.Run("pause");
        Assert.Equal(0.15f, Time.timeScale);
        Assert.False(gui.Score.activeSelf || gui.Clock.activeSelf);
        gui.PlayerDead();
        Play.Run("pause");
        Assert.Equal(0.15f, Time.timeScale);
        Assert.False(gui.Clock.activeSelf);
    }

    [Fact]
    public void TheRestartDialogStopsTimeCancelsAndRestartsInTheSameMode()
    {
        var gui = Play.Start();
        // The dialog stops time and hides the buttons and high score, and cancel brings them back.
        // Confirming keeps Fast mode and resets the score of 3 to "0".
        Play.Run("ver_fast", "wait 10", "restart");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.RestartConfirm.activeSelf && !gui.Buttons.activeSelf && !gui.HighScore.activeSelf);
        Play.Run("restart_cancel");
        Assert.Equal(0.15f, Time.timeScale);
        Assert.True(!gui.RestartConfirm.activeSelf && gui.Buttons.activeSelf && gui.HighScore.activeSelf);
        gui.AddScore(3);
        Play.Run("restart", "restart_ok");
        Assert.Equal(RestartVer.Fast, Global.Ver);
        Assert.Equal(0.15f, Time.timeScale);
        Assert.Equal("0", gui.ScoreText.text);
        Assert.False(gui.RestartConfirm.activeSelf);
        gui.PlayerDead();
        // Cancelling the dialog after death returns to the stopped game-over state with the score
        // panel, not to running time.
        Play.Run("restart", "restart_cancel");
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.Score.activeSelf);
    }

    [Fact]
    public void EscapeGoesBackToTheMenuThenQuitsButNotWhileAnAdShows()
    {
        var gui = Play.Start();
        Play.Run("ver_original");
        // While an ad shows, escape is ignored. Otherwise it leaves the match for the splash and
        // mode choice, and escape on the splash sets Engine.Quit.
        gui.InterstitialShow = true;
        Play.Run("escape");
        Assert.True(gui.Game.activeSelf);
        gui.InterstitialShow = false;
        Play.Run("escape");
        Assert.True(gui.Splash.activeSelf && gui.GameVersion.activeSelf);
        Assert.False(gui.Game.activeSelf || gui.Buttons.activeSelf || gui.HighScore.activeSelf);
        Assert.False(Engine.Quit);
        Play.Run("escape");
        Assert.True(Engine.Quit);
    }

    [Fact]
    public void AnAdShowsAfterThreeRestartsInARowOrThreeDeaths()
    {
        var gui = Play.Start();
        var shown = new List<(float, bool)>();
        // Records the time scale and the ad flag at each display. Play.Start nulls the event
        // fields, so handlers added by earlier tests do not fire here.
        Chartboost.didDisplayInterstitial += _ => shown.Add((Time.timeScale, gui.InterstitialShow));
        Play.Run("ver_fast", "restart", "restart_ok");
        // A death starts the count of restarts again.
        gui.PlayerDead();
        // After the death the count starts again at zero, so only the third of these restarts
        // shows an ad, with time stopped and the ad flag set. Both are restored once the run
        // returns.
        Play.Run("restart", "restart_ok", "restart", "restart_ok");
        Assert.Empty(shown);
        Play.Run("restart", "restart_ok");
        Assert.Equal(new[] { (0f, true) }, shown);
        Assert.False(gui.InterstitialShow);
        Assert.Equal(0.15f, Time.timeScale);
        // The deaths at the three PlayerDead calls show the second ad, which leaves time stopped.
        gui.PlayerDead();
        Play.Run("restart", "restart_ok");
        gui.PlayerDead();
        Assert.Equal(2, shown.Count);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void EachTouchedButtonIsPressedAndAHiddenOneIsNot()
    {
        var gui = Play.Empty();
        // One touch command presses both buttons: the player steps to (6, 0) and pause stops time.
        // The mode buttons are hidden during a match, so touching one changes nothing.
        Play.Run("touch right pause");
        Assert.Equal(new Matrix(6, 0), gui.Player.Move.CurrentPosition);
        Assert.Equal(0f, Time.timeScale);
        Assert.True(gui.Score.activeSelf);
        Play.Run("touch ver_original");
        Assert.Equal(RestartVer.Fast, Global.Ver);
        Assert.False(gui.Splash.activeSelf);
    }

    [Fact]
    public void ARepeatButtonFiresWhileHeldAndOthersOnRelease()
    {
        var gui = Play.Empty();
        var left = GameObject.Find("left");
        // Pressing shrinks the button to 0.9 scale. Held for 100 frames, the left button repeats
        // and moves the player from column 5 to column 1, and release restores full scale.
        left.SendMessage("OnMouseDown");
        Assert.Equal(0.9f, left.transform.localScale.x, 4);
        Play.Run("wait 100");
        left.SendMessage("OnMouseUp");
        Assert.Equal(1f, left.transform.localScale.x, 4);
        Assert.Equal(new Matrix(1, 0), gui.Player.Move.CurrentPosition);
        // With a normal sprite but no active one it shrinks on press all the same.
        var pause = GameObject.Find("pause");
        pause.GetComponent<SpriteButton>().OnNormal = new Sprite();
        Play.Run("pause", "pause");
        Assert.Equal(1f, pause.transform.localScale.x, 4);
        // Holding up for 40 frames starts a jump.
        Play.Run("hold up 40");
        Assert.Equal(MoveDirection.Up, gui.Player.Move.Moving);
    }
}

/*
 * Checks the first screen and the camera distance set when the game starts.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartShowsTheMenuWithTheSavedHighScore()
    {
        Play.Start();
        // Prefs written after one start must be read by the next, which shows only the splash and
        // mode choice, with a high score of 42.
        PlayerPrefs.SetInt("score", 42);
        var gui = Play.Start(keepPrefs: true);
        Assert.True(gui.Splash.activeSelf && gui.GameVersion.activeSelf);
        foreach (var panel in new[] { gui.Game, gui.Buttons, gui.Score, gui.Clock, gui.HighScore, gui.RestartConfirm })
            Assert.False(panel.activeSelf, panel.name);
        Assert.Equal("42", gui.HighScoreText.text);
    }

    [Fact]
    public void CameraStandsBackSoFWidthUnitsFillTheScreenWidth()
    {
        var gui = Play.Start();
        // 9 units across 1080 pixels is 16 units up 1920; at 60 degrees that is 16 / (2 tan 30) back.
        Assert.Equal(-16f / (2f * Mathf.Tan(30f * Mathf.Deg2Rad)), gui.transform.position.z, 4);
    }
}

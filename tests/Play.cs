using System;
using System.IO;
using System.Reflection;
using ChartboostSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does, after clearing what the scripts and the stand-ins keep
/// between starts in one process.</summary>
static class Play
{
    public static GameGUI Start(bool keepPrefs = false)
    {
        if (!keepPrefs)
            File.Delete(Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"));
        Array.Clear(Boxes.Matrix);
        Boxes.FreeBoxes.Clear();
        Global.Ver = RestartVer.Original;
        Global.CurrGameOver = Global.CurrRestart = 0;
        foreach (var name in new[] { "didDisplayInterstitial", "didCloseInterstitial" })
            typeof(Chartboost).GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        UnityEngine.Random.seed = 1;
        Host.Load();
        return Camera.main.GetComponent<GameGUI>();
    }

    /// <summary>A match in the mode given with no crates, the cranes stopped and the player at (x, 0).</summary>
    public static GameGUI Empty(string mode = "ver_fast", int x = 5)
    {
        var gui = Start();
        Run(mode);
        foreach (var crate in GameObject.FindGameObjectsWithTag("Box"))
            UnityEngine.Object.Destroy(crate);
        Array.Clear(Boxes.Matrix);
        foreach (var hook in new[] { gui.Hook1, gui.Hook2, gui.Hook3 })
            hook.gameObject.SetActive(false);
        Place(gui.Player, x, 0);
        Run("wait 1");
        return gui;
    }

    public static void Place(Player player, int x, int y)
    {
        player.Move.CurrentPosition = new Matrix(x, y);
        player.transform.position = player.Move.CurrentPosition.ToVector2();
    }

    /// <summary>A crate put into the grid as Player.SpawnCube puts the starting stacks.</summary>
    public static Box Crate(int x, int y)
    {
        var player = Camera.main.GetComponent<GameGUI>().Player;
        typeof(Player).GetMethod("SpawnCube", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(player, new object[] { new Matrix(x, y), Resources.Load<GameObject>("box") });
        return Boxes.Matrix[x, y];
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Assert.True(Host.Command(command), command);
    }
}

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

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Assert.True(Host.Command(command), command);
    }
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game from the start, as the console start does: the first scene, then taps and time.
/// Each test has a save folder of its own, so it begins as a new player, and the same random rolls.
/// </summary>
public abstract class Play : IDisposable
{
    readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Application.persistentDataPath = saveFolder;
        Host.Reset();
        UnityEngine.Random.InitState(0);
    }

    public void Dispose()
    {
        Host.Reset();
        if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
    }

    /// <summary>The first scene to Menu, where the saved state is loaded.</summary>
    protected static void ToMenu()
    {
        Host.LoadScene("Boot");
        Host.Wait(0.5f);
        Assert.Equal("Menu", Host.ActiveScene);
    }

    /// <summary>Menu's Start to Main; <paramref name="player"/> sets the player's state, as a save would.</summary>
    protected static void ToMain(Action player = null)
    {
        ToMenu();
        player?.Invoke();
        Tap("Canvas/Menu/BtnStart");
        Host.Wait(1);
        Assert.Equal("Main", Host.ActiveScene);
    }

    /// <summary>A player past the tutorial whose daily reward has already opened this session.</summary>
    protected static void PastTutorial()
    {
        GameManager.Tutorial = 10;
        GameManager.countDailyReward = 1;
    }

    protected static void Tap(string path)
    {
        Assert.True(Host.Tap(path), "cannot tap " + path);
        Host.Wait(0.5f);
    }

    protected static bool Shown(string path) => Host.Find(path)?.activeInHierarchy == true;
    protected static string TextAt(string path) => Host.Find(path).GetComponent<Text>().text;
    protected static T At<T>(string path) => Host.Find(path).GetComponent<T>();

    /// <summary>Every enemy on the field takes a deadly hit, as from the hero.</summary>
    protected static void KillEveryEnemy()
    {
        foreach (GameObject enemy in GameManager.AllEnemies.Where(e => e != null).ToList())
            enemy.GetComponent<EnemyController>().get_hitPlayer(1000000, true);
    }

    /// <summary>Kills the waves until the stage is won and the win screen has started.</summary>
    protected static void WinTheStage()
    {
        for (int i = 0; i < 60 && !Shown("systemWin(Clone)"); i++)
        {
            KillEveryEnemy();
            Host.Wait(1);
        }
        Assert.True(Shown("systemWin(Clone)"));
        Host.Wait(0.5f);
    }

    /// <summary>The scripts threw nothing along the way.</summary>
    protected static void NoErrors() => Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
}

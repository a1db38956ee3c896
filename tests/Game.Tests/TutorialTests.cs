/*
 * Plays a new player through the whole tutorial using only the buttons the Tutorial clone points
 * at. On the way it checks the tutorial step in GameManager.Tutorial, the scenes, the squad and
 * the levels each step changes.
 */
using UnityEngine;
using Xunit;

public class TutorialTests : Play
{
    /// <summary>Taps the button the tutorial points at, once the screen has put the hand on it.</summary>
    static void PointedTap(string button)
    {
        // Polls for up to 60 frames until a child of that name appears under the Tutorial clone.
        // The next line fails the test if it never shows.
        for (int frame = 0; frame < 60 && Host.Find("Tutorial(Clone)/" + button) == null; frame++) Host.Step();
        Assert.NotNull(Host.Find("Tutorial(Clone)/" + button));
        Tap("Tutorial(Clone)/" + button);
    }

    [Fact]
    public void ANewPlayerIsLedThroughEveryStepByThePointedButtonsAlone()
    {
        ToMain();
        Host.Wait(0.5f);
        // During the tutorial, buttons it does not point at take no tap.
        Assert.False(Host.Tap("Main/BtnShop"));
        PointedTap("BtnStart");
        PointedTap("S0");
        PointedTap("BtnContinue");
        PointedTap("Unit0");
        Assert.Equal(0, GameManager.unitBattle[0]);
        PointedTap("BtnBattle");
        Host.Wait(1);
        Assert.Equal("GamePlay", Host.ActiveScene);
        // Pause stays hidden until all four battle buttons have been pointed at and tapped. After
        // that, the tutorial overlay is gone.
        Assert.False(Shown("UpperRight/BtnPause"));
        foreach (string button in new[] { "BtnAttack", "BtnGun", "BtnSkill1", "BtnUnit0" }) PointedTap(button);
        Assert.True(Shown("UpperRight/BtnPause"));
        Assert.Null(Host.Find("Tutorial(Clone)"));

        WinTheStage();
        // Winning the first stage moves the tutorial to step 1.
        Assert.Equal(1, GameManager.Tutorial);
        PointedTap("BtnHome");
        Host.Wait(1);
        foreach (string screen in new[] { "BtnHero", "BtnWeapon", "BtnUnit", "BtnTower" })
        {
            int step = GameManager.Tutorial;
            PointedTap(screen);
            PointedTap("BtnUpgrade");
            PointedTap("BtnClose");
            // Each screen's upgrade raises the step by one, so the four screens take it from 1 to
            // 5.
            Assert.Equal(step + 1, GameManager.Tutorial);
            Assert.NotNull(Host.Find("Main/PointBtn/" + screen));
        }
        // Each upgrade took the first hero, weapon, unit and tower from level 1 to 2.
        Assert.Equal(new[] { 2, 2, 2 }, new[] { GameManager.levelHero[0], GameManager.levelWeapon[0], GameManager.levelUnit[0] });
        Assert.Equal(2, GameManager.levelTower[0]);

        PointedTap("BtnStart");
        PointedTap("S1");
        PointedTap("BtnContinue");
        PointedTap("BtnBattle");
        // Starting the second battle sets step 6.
        Assert.Equal(6, GameManager.Tutorial);
        Host.Wait(1);
        Assert.True(Shown("PointUnit/BtnUnit0"));
        WinTheStage();
        Assert.Equal(0, GameManager.unitBattle[0]);
        Tap("systemWin(Clone)/BtnNext");
        Host.Wait(1);
        Assert.Equal(2, GameManager.stage);
        PointedTap("BtnUnit1");
        // Sending Unit1 into stage 2 sets step 7 and records one unit of type 2 in battle.
        Assert.Equal(7, GameManager.Tutorial);
        Assert.Equal(1, GameManager.numberUnitBattle[2]);

        Tap("UpperRight/BtnPause");
        Tap("systemPause(Clone)/BtnHome");
        Host.Wait(1);
        // Going home through pause leaves no tutorial overlay behind.
        Assert.Null(Host.Find("Tutorial(Clone)"));
        NoErrors();
    }
}

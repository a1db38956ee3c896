/*
 * UI-level tests for the hero, weapon, unit, tower and master upgrade screens. Each test reaches
 * the main menu past the tutorial, sometimes seeding coins or gems first, then opens a screen and
 * taps its buttons by object path. It then checks the levels and currency totals held in static
 * GameManager fields. NoErrors closes each test to confirm no errors were raised along the way.
 */
using UnityEngine;
using Xunit;

public class UpgradeTests : Play
{
    /// <summary>
    /// Taps a main-menu button and asserts that the spawned screen's Board is visible, so later
    /// taps by screen-relative path have a target.
    /// </summary>
    static void Open(string button, string screen)
    {
        Tap("Main/" + button);
        Assert.True(Shown(screen + "(Clone)/Board"));
    }

    [Fact]
    public void HeroesUnlockWithGemsUpgradeWithCoinsThenGemsStopAtTwentyAndCanBePicked()
    {
        ToMain(PastTutorial);
        Open("PointBtn/BtnHero", "systemHero");
        // With no gems seeded, the upgrade tap must leave the level at 0 and show a notification
        // instead of unlocking.
        Tap("Board/Heroes/Hero1");
        Tap("systemHero(Clone)/Board/BtnUpgrade");
        Assert.Equal(0, GameManager.levelHero[1]);
        Assert.True(Shown("Notification(Clone)"));

        GameManager.totalGem = 600;
        Tap("systemHero(Clone)/Board/BtnUpgrade");
        // Unlocking costs gems: 600 seeded minus an expected 100 left means 500 spent.
        Assert.Equal((1, 100), (GameManager.levelHero[1], GameManager.totalGem));
        Tap("systemHero(Clone)/Board/BtnUpgrade");
        Assert.Equal((2, 13000), (GameManager.levelHero[1], GameManager.totalCoin));
        Assert.True(Shown("itemSuccess(Clone)"));
        // The success popup is expected to be gone after 1.5 seconds.
        Host.Wait(1.5f);
        Assert.False(Shown("itemSuccess(Clone)"));

        Tap("systemHero(Clone)/Board/BtnPick");
        Assert.Equal(1, GameManager.idHero);
        Assert.NotNull(Host.Find("Hero1/De/SelectHero"));
        Tap("systemHero(Clone)/Board/BtnSkill1");
        Host.Wait(1.5f);

        // The level is written directly, and Hero1 is tapped again before upgrading. The next
        // upgrade then starts at 19: 300 gems minus 30 left means 270 spent.
        GameManager.levelHero[1] = 19;
        GameManager.totalGem = 300;
        Tap("Board/Heroes/Hero1");
        Tap("systemHero(Clone)/Board/BtnUpgrade");
        Assert.Equal((20, 30), (GameManager.levelHero[1], GameManager.totalGem));
        // At level 20 the upgrade button is hidden, which marks the cap.
        Assert.False(Shown("systemHero(Clone)/Board/BtnUpgrade"));
        Tap("systemHero(Clone)/Board/BtnClose");
        Assert.False(Shown("systemHero(Clone)"));
        NoErrors();
    }

    [Fact]
    public void WeaponsHaveSwordAndGunTabsUnlockUpgradeToTenAndArePicked()
    {
        ToMain(() => { PastTutorial(); GameManager.totalGem = 1000; });
        Open("PointBtn/BtnWeapon", "systemWeapon");
        Tap("Board/Tabs/GunOff");
        Assert.True(Shown("systemWeapon(Clone)/Board/Guns"));
        Tap("Board/Guns/Gun1");
        Tap("systemWeapon(Clone)/Board/BtnUpgrade");
        // The test reads Gun1's level from levelWeapon slot 7. Unlocking it spends 200 of the 1000
        // seeded gems.
        Assert.Equal((1, 800), (GameManager.levelWeapon[7], GameManager.totalGem));
        Tap("systemWeapon(Clone)/Board/BtnPick");
        Assert.Equal(1, GameManager.idGun);

        Tap("Board/Tabs/SwordOff");
        Tap("Board/Swords/Sword0");
        Tap("systemWeapon(Clone)/Board/BtnUpgrade");
        Assert.Equal((2, 16500), (GameManager.levelWeapon[0], GameManager.totalCoin));
        // The sword cap is checked the same way as the hero cap, by jumping to 9 and upgrading
        // once to reach 10.
        GameManager.levelWeapon[0] = 9;
        Tap("Board/Swords/Sword0");
        Tap("systemWeapon(Clone)/Board/BtnUpgrade");
        Assert.Equal(10, GameManager.levelWeapon[0]);
        Assert.False(Shown("systemWeapon(Clone)/Board/BtnUpgrade"));
        NoErrors();
    }

    [Fact]
    public void UnitsUnlockUpgradeAndRaiseTheirArmySizeAtMilestones()
    {
        ToMain(() => { PastTutorial(); GameManager.totalCoin = 100000; });
        Open("PointBtn/BtnUnit", "systemUnit");
        // The army size is captured before upgrading, so the milestone check compares against it
        // rather than a fixed number.
        int army = GameManager.numberMaxUnit[0];
        Tap("systemUnit(Clone)/Board/BtnUpgrade");
        Tap("systemUnit(Clone)/Board/BtnUpgrade");
        Assert.Equal(3, GameManager.levelUnit[0]);
        Assert.Equal(army + 1, GameManager.numberMaxUnit[0]);

        Tap("Board/Units/Unit1");
        Tap("systemUnit(Clone)/Board/BtnUpgrade");
        Assert.Equal((1, 30), (GameManager.levelUnit[1], GameManager.totalGem));
        // A fresh gem total is seeded before the level-9-to-10 upgrade.
        GameManager.levelUnit[1] = 9;
        GameManager.totalGem = 200;
        Tap("Board/Units/Unit1");
        Tap("systemUnit(Clone)/Board/BtnUpgrade");
        Assert.Equal(10, GameManager.levelUnit[1]);
        Assert.False(Shown("systemUnit(Clone)/Board/BtnUpgrade"));
        NoErrors();
    }

    [Fact]
    public void TowersUnlockAndUpgrade()
    {
        ToMain(() => { PastTutorial(); GameManager.totalGem = 500; });
        Open("PointBtn/BtnTower", "systemTower");
        Tap("systemTower(Clone)/Board/BtnUpgrade");
        Assert.Equal((2, 13950), (GameManager.levelTower[0], GameManager.totalCoin));
        Tap("Board/Towers/Tower2");
        Tap("systemTower(Clone)/Board/BtnUpgrade");
        // Tower2 unlocks with gems, 500 seeded minus 100 left, which means 400 spent.
        Assert.Equal((1, 100), (GameManager.levelTower[2], GameManager.totalGem));
        NoErrors();
    }

    [Fact]
    public void TheMasterUpgradesWithCoinsAndShowsItsSkills()
    {
        ToMain(() => { PastTutorial(); GameManager.totalCoin = 50000; });
        Tap("Main/BtnMaster");
        Tap("systemMaster(Clone)/Board/BtnUpgrade");
        // One master upgrade spends 15600 of the 50000 seeded coins.
        Assert.Equal((2, 34400), (GameManager.levelMaster, GameManager.totalCoin));
        Tap("systemMaster(Clone)/Board/BtnUpgrade");
        Tap("systemMaster(Clone)/Board/BtnUpgrade");
        // After three taps the level is expected to stay at 3, with a notification shown for the
        // last tap.
        Assert.Equal(3, GameManager.levelMaster);
        Assert.True(Shown("Notification(Clone)"));
        Tap("systemMaster(Clone)/Board/BtnSkill1");
        Host.Wait(1.5f);
        NoErrors();
    }
}

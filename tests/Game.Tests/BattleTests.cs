/*
 * Drives the game through whole battles: each test starts from the Main scene, taps its way into a
 * stage by slash-separated object paths, then steps the Host frame by frame or waits whole
 * seconds. It then checks enemies, the hero, UI texts and the static counters in GameManager.
 * ToBattle does the shared setup: it runs the caller's action inside ToMain's callback after its
 * own defaults, so a test can override them, and it seeds Random just before the battle tap.
 * EnemyAhead and Health let a test place an enemy with the spawner's own method and read that
 * enemy's damage from its hit-point bar. Every test ends by calling NoErrors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EasyMobile;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Random = UnityEngine.Random;

public class BattleTests : Play
{
    /// <summary>
    /// From Main through the map and the stage window into a stage, with a strong hero and house so the
    /// waits don't end it. Tutorial 6 sends no plane; the daily reward has already opened.
    /// </summary>
    static void ToBattle(int stage, Action player = null)
    {
        ToMain(() =>
        {
            GameManager.Tutorial = 6;
            GameManager.countDailyReward = 1;
            GameManager.levelHero[0] = 20;
            GameManager.levelTower[0] = 10;
            // Math.Max unlocks the requested stage without lowering a higher saved one; because
            // the caller's action runs next, it can still set key_stage to any value, as the
            // losing test does.
            GameManager.key_stage = Math.Max(GameManager.key_stage, stage);
            player?.Invoke();
        });
        Tap("Main/PointBtn/BtnStart");
        // Stages sit fifteen to a map page by integer division: stage 8 taps "Map/0/S8" and stage
        // 20 taps "Map/1/S20".
        Tap("Map/" + stage / 15 + "/S" + stage);
        Tap("Board/Info/BtnContinue");
        // Seeding just before the battle tap makes the random draws from that tap on follow the
        // same sequence on every run, so wave timing and drops repeat.
        Random.InitState(7);
        Tap("Board/Pick/BtnBattle");
        // One second lets the scene request from the battle tap take effect before the scene name
        // is checked.
        Host.Wait(1);
        Assert.Equal("GamePlay", Host.ActiveScene);
    }

    static Transform Hero => Host.Find("Player").transform;
    static SpawnEnemy Spawner => At<SpawnEnemy>("SpawnEnemy");

    /// <summary>An enemy of that type placed ahead of the hero, by the spawner's own call.</summary>
    static EnemyController EnemyAhead(int type, float distance)
    {
        // A negative distance puts the enemy behind the hero; the tower test uses -1.
        Spawner.SinhPlus(type, Hero.position + new Vector3(distance, 0, 0));
        // One step lets the spawned enemy join GameManager.AllEnemies, and the newest enemy is
        // taken to be the last entry there.
        Host.Step();
        return GameManager.AllEnemies.Last().GetComponent<EnemyController>();
    }

    /// <summary>
    /// The bar's fill is 1 when the enemy is unhurt, so the tests read any value below 1 as a hit
    /// having landed.
    /// </summary>
    static float Health(EnemyController enemy) => enemy._BarHp.clipHP.fillAmount;

    [Fact]
    public void AStageSpawnsWavesThatWalkAndTheHeroMovesFightsShootsAndUsesSkills()
    {
        ToBattle(0);
        Assert.Equal("Kill enemies: 0/20", TextAt("UpperLeft/Mission"));
        Host.Wait(3);
        Assert.NotEmpty(GameManager.AllEnemies);
        Transform walker = GameManager.AllEnemies[0].transform;
        float x = walker.position.x;
        Host.Wait(1);
        // The first enemy's x must drop within a second, so enemies are expected to walk toward
        // lower x, where the hero starts.
        Assert.True(walker.position.x < x);

        float start = Hero.position.x;
        Program_Joystick(new Vector2(1, 0));
        Host.Wait(1);
        // The hero is stopped before the check so the joystick's push ends and the distance
        // covered in that one second is what gets measured.
        At<PlayerController>("Player").OnStopPlayer();
        Assert.True(Hero.position.x > start + 1);

        EnemyController enemy = EnemyAhead(0, 1.5f);
        Assert.True(Host.Touch("PointAtkSkill/BtnAttack", 1));
        Assert.True(Health(enemy) < 1);
        Assert.True(Host.Find("textBloodEnemies(Clone)") != null || Host.Find("textBloodEnemiesCrit(Clone)") != null);

        Tap("PointAtkSkill/BtnGun");
        // A single shot must take exactly one round off: with maxBulletGun[0] at 10 the counter
        // text must start with "9/".
        Assert.StartsWith((GameManager.maxBulletGun[0] - 1) + "/", TextAt("SystemBullet/Count"));

        int purse = GameManager.totalCoin;
        // For up to 20 rounds, every enemy is killed and the test waits a second, stopping as soon
        // as a coin lands in the purse.
        for (int i = 0; i < 20 && GameManager.totalCoin == purse; i++)
        {
            KillEveryEnemy();
            Host.Wait(1);
        }
        Assert.True(GameManager.totalCoin > purse);
        // The extra three seconds let the coin label catch up with totalCoin before its text is
        // compared.
        Host.Wait(3);
        Assert.Equal(GameManager.totalCoin.ToString(), TextAt("UpperRight/TextCoin"));

        Tap("PointAtkSkill/BtnSkill1");
        Assert.False(At<Button>("PointAtkSkill/BtnSkill1").interactable);
        Assert.True(Shown("BtnSkill1/Cooldown"));
        // The skill button must come back within 21 seconds, which bounds the first skill's
        // cooldown from above.
        Host.Wait(21);
        Assert.True(At<Button>("PointAtkSkill/BtnSkill1").interactable);

        // A drop that lands on the ground is pushed back up.
        EnemyAhead(0, 3).get_hitPlayer(1000000, true);
        Rigidbody2D drop = Host.Find("_itemDrop(Clone)").GetComponent<Rigidbody2D>();
        float push = 0;
        for (int frame = 0; frame < 60; frame++)
        {
            float before = drop.velocity.y;
            Host.Step();
            // In Physics2D.Step, gravity with a positive gravityScale only lowers velocity.y, so a
            // rise of more than 1 in one frame while the drop is falling must come from the push
            // off the ground.
            if (before < 0) push = Math.Max(push, drop.velocity.y - before);
        }
        Assert.True(push > 1);
        NoErrors();
    }

    [Fact]
    public void TheThirdHerosSecondSkillStrikesOnce()
    {
        ToBattle(0, () => { GameManager.idHero = 2; GameManager.levelHero[2] = 1; });
        Tap("UINormal/BtnSkill2");
        int most = 0;
        for (int frame = 0; frame < 120; frame++)
        {
            // Counts the strike objects under the hero on each of 120 frames; a peak of 0 means
            // the skill never struck and 2 means a second copy overlapped the first.
            most = Math.Max(most, Enumerable.Range(0, Hero.childCount).Count(i => Hero.GetChild(i).name == "Skill2_Player3(Clone)"));
            Host.Step();
        }
        Assert.Equal(1, most);
        NoErrors();
    }

    /// <summary>The joystick's wiring: OnMoveJoy while it is shown.</summary>
    static void Program_Joystick(Vector2 direction)
    {
        // Calls OnMoveJoy directly instead of simulating a drag, after asserting that the joystick
        // is shown, as a touch would need.
        Assert.True(Shown("UIGamePlay/Joystick"));
        At<PlayerController>("Player").OnMoveJoy(direction);
    }

    [Fact]
    public void ShotsHurtWhatTheyMeetOnBothSides()
    {
        ToBattle(0);
        EnemyController target = EnemyAhead(0, 4);
        // The touch on the gun button is never released, so the hero keeps firing at the enemy
        // four units ahead for the whole second.
        EasyTouch.TouchDown(Host.Find("BtnGun"));
        Host.Wait(1);
        Assert.True(Health(target) < 1);

        float heroHealth = At<Image>("UpperLeft/HpHero").fillAmount;
        EnemyAhead(1, 4.5f);
        Host.Wait(4);
        // This side of the test expects the type 1 enemy, placed four and a half units ahead, to
        // have hurt the hero within four seconds.
        Assert.True(At<Image>("UpperLeft/HpHero").fillAmount < heroHealth);
        NoErrors();
    }

    [Fact]
    public void HealShotsHealTheirOwnSideAndOtherShotsOnTargetHurt()
    {
        // Unit 4 is put in slot 1 at level 1, so BtnUnit1 summons it; the test title expects it to
        // heal.
        ToBattle(0, () => { GameManager.levelUnit[4] = 1; GameManager.unitBattle[1] = 4; });
        Tap("PointUnit/BtnUnit1");
        Transform healer = GameManager.Allies.Last().transform;
        // The hero is put 1.5 units to the healer's right and hurt by 200, so that any rise of the
        // bar over the next three seconds can only come from healing.
        Hero.position = healer.position + new Vector3(1.5f, 0, 0);
        At<PlayerController>("Player").get_hitEnemy(200);
        Host.Step();
        float hurt = At<Image>("UpperLeft/HpHero").fillAmount;
        Host.Wait(3);
        Assert.True(At<Image>("UpperLeft/HpHero").fillAmount > hurt);

        EnemyController wounded = EnemyAhead(0, 6);
        // The enemy is wounded by a light hit of 30 so that a heal from the type 11 enemy placed
        // behind it shows as a rise in its bar.
        wounded.get_hitPlayer(30, true);
        float woundedHealth = Health(wounded);
        EnemyAhead(11, 8);
        Host.Wait(4);
        Assert.True(Health(wounded) > woundedHealth);

        float heroHealth = At<Image>("UpperLeft/HpHero").fillAmount;
        // A type 7 enemy four units ahead must lower the hero's bar, so not every shot from the
        // enemy side heals.
        EnemyAhead(7, 4);
        Host.Wait(4);
        Assert.True(At<Image>("UpperLeft/HpHero").fillAmount < heroHealth);
        NoErrors();
    }

    [Fact]
    public void UnitCardsSummonWithinTheArmyCapAndUnitsFight()
    {
        ToBattle(0, () => { GameManager.levelUnit[1] = 1; GameManager.unitBattle[1] = 1; });
        Tap("PointUnit/BtnUnit1");
        // The summoned count is numberMaxUnit[1] capped at 3: a cap of 5 gives 3 units and a cap
        // of 2 gives 2.
        Assert.Equal(GameManager.numberMaxUnit[1] > 2 ? 3 : GameManager.numberMaxUnit[1], GameManager.numberUnitBattle[1]);
        Assert.False(At<Button>("PointUnit/BtnUnit1").interactable);
        Assert.Equal(GameManager.numberUnitBattle[1] + "/" + GameManager.numberMaxUnit[1], TextAt("BtnUnit1/Count"));
        // Host.Tap must report false here, because the second card may not take a tap in this
        // setup.
        Assert.False(Host.Tap("PointUnit/BtnUnit2"));

        EnemyController enemy = EnemyAhead(0, 9);
        Host.Wait(4);
        Assert.True(Health(enemy) < 1);
        Host.Wait(12);
        // After twelve more seconds the first card must accept taps again, which bounds its
        // recharge from above.
        Assert.True(At<Button>("PointUnit/BtnUnit1").interactable);
        NoErrors();
    }

    [Fact]
    public void TowersStrikeTheirSidesTargets()
    {
        // Stage 5 with the third tower raised to level 1 must show all three towers; levelTower[1]
        // is expected to be 1 without the test setting it.
        ToBattle(5, () => GameManager.levelTower[2] = 1);
        Assert.True(Shown("Tower1") && Shown("Tower2") && Shown("Tower3"));
        Assert.Equal(1, GameManager.levelTower[1]);
        // Turning one tower off at a time pins each check to a single tower: here Tower2 and
        // Tower3 stay active, and an enemy one unit behind the hero must be hurt.
        Host.Find("Tower1").SetActive(false);
        EnemyController struck = EnemyAhead(0, -1);
        Host.Wait(3);
        Assert.True(Health(struck) < 1);
        Host.Find("Tower1").SetActive(true);
        Host.Find("Tower2").SetActive(false);
        EnemyController burnt = EnemyAhead(10, -1);
        int beams = 0;
        // The cast to object makes this a plain reference comparison, so only GetHit events
        // carrying this very enemy's transform are counted.
        UnityEngine.Events.UnityAction<EventParam> count = e => beams += e.data == (object)burnt.transform ? 1 : 0;
        EventManager.RegisterListener("GetHit", count);
        Host.Wait(3);
        // The listener is removed right after the window, so later steps in this test cannot raise
        // the count.
        EventManager.RemoveListener("GetHit", count);
        Assert.True(Health(burnt) < 1);
        // Over three seconds the beam must strike the enemy two or three times, no fewer and no
        // more.
        Assert.InRange(beams, 2, 3);

        // The trap tower sits on the enemy's side and blasts the player's side in front of it.
        PlayerController hero = At<PlayerController>("Player");
        // The hero is placed at x 31, where the test expects the trap tower's blast to reach.
        hero.transform.position = new Vector3(31, -1.4f, 0);
        float full = hero.currentHealth;
        Host.Wait(4);
        Assert.True(hero.currentHealth < full);

        // The hero steps back out of range while the trap swings: its shot is not made on the far house.
        SkeletonAnimation trap = At<SkeletonAnimation>("Tower3");
        // The loop steps at most 150 frames until the trap's swing starts; the hero then jumps
        // back to x 20, and for 30 frames no trap bullet may appear at x 20 or below.
        for (int frame = 0; frame < 150 && trap.AnimationName != "attack1"; frame++) Host.Step();
        hero.transform.position = new Vector3(20, -1.4f, 0);
        for (int frame = 0; frame < 30; frame++)
        {
            Host.Step();
            Assert.True(Host.Find("BulletTrap(Clone)") == null || Host.Find("BulletTrap(Clone)").transform.position.x > 20);
        }
        NoErrors();
    }

    [Fact]
    public void ItemsHealAndPowerTheHeroAndTheMasterSummonsAndSwipes()
    {
        ToBattle(0, () => GameManager.itemSupport[0] = GameManager.itemSupport[1] = 1);
        PlayerController hero = At<PlayerController>("Player");
        hero.get_hitEnemy(100000);
        float hurt = hero.currentHealth;
        Tap("LowerCenter/BtnItemHp");
        Assert.True(hero.currentHealth > hurt);
        // Using the health item must spend the one held, leaving 0, and move quest 16 to a
        // progress of 1.
        Assert.Equal((0, 1), (GameManager.itemSupport[0], DataController.GetQuestSystemByID(16).progress));
        Tap("LowerCenter/BtnItemMana");
        Assert.True(hero.isPower);

        Assert.False(Host.Tap("UINormal/BtnSummonMaster"));
        // The master button is shut at first; the hero is buffed every second so that it lasts the
        // 61 seconds before the button opens.
        for (int second = 0; second < 61; second++)
        {
            hero.Buff(100000);
            Host.Wait(1);
        }
        Tap("UINormal/BtnSummonMaster");
        Assert.True(Shown("UIGamePlay/LowerRight/UIMaster"));
        Host.Wait(3);
        EnemyController enemy = EnemyAhead(0, 3);
        EasyTouch.Swipe(enemy.transform.position + new Vector3(0, 1, 0), 0.5f);
        Host.Wait(1);
        Assert.True(Health(enemy) < 1);
        Assert.NotEqual("0", TextAt("UIMaster/Special/Count"));
        Tap("UIMaster/BtnSkill1Master");
        Host.Wait(12);
        // Twelve seconds after the master's first skill, the normal controls must be back in place
        // of the master's.
        Assert.True(Shown("UIGamePlay/LowerRight/UINormal"));
        NoErrors();
    }

    [Fact]
    public void TheSupplyPlaneOffersAnAdBonusOnlyWhenAnAdIsReady()
    {
        // A strong hero and house hold until the plane comes; seed 1 is a run where it comes.
        ToMain(() =>
        {
            PastTutorial(); GameManager.levelHero[0] = 20; GameManager.levelTower[0] = 10;
            GameManager.idSword = GameManager.idGun = 4; GameManager.levelWeapon[4] = GameManager.levelWeapon[10] = 1;
        });
        Tap("Main/PointBtn/BtnStart");
        Tap("Map/0/S0");
        Tap("Board/Info/BtnContinue");
        // Seed 1 instead of ToBattle's 7: the comment above names this as a run in which the plane
        // comes within 36 seconds.
        Random.InitState(1);
        Tap("Board/Pick/BtnBattle");
        Host.Wait(36);
        Assert.True(Shown("systemWatchAdsGamePlay(Clone)/BtnClose"));
        Assert.False(Shown("systemWatchAdsGamePlay(Clone)/BtnWatch"));
        // With no ad loaded, the panel offers only Close, and the game stays paused at timeScale 0
        // until Close is tapped.
        Assert.Equal(0, Time.timeScale);
        Tap("systemWatchAdsGamePlay(Clone)/BtnClose");
        Assert.Equal(1, Time.timeScale);

        Advertising.LoadRewardedAdForTest();
        // The panel is reopened directly instead of waiting for another plane, now that a rewarded
        // ad is loaded.
        At<UIGamePlay>("UIGamePlay").ShowUIAdsVideo();
        Host.Step();
        Tap("systemWatchAdsGamePlay(Clone)/BtnWatch");
        Advertising.FinishRewardedAdForTest(true);
        Assert.Equal(1, Time.timeScale);
        int bonus = AdsVideoController.idBonus;
        Assert.Contains(bonus, new[] { 4, 9 });
        // The bonus id picks a weapon object: 4 gives Player0_Sword5 (4 + 1) and 9 gives
        // Player0_Gun5 (9 - 4).
        Assert.NotNull(Host.Find(bonus < 5 ? "Player/Player0_Sword" + (bonus + 1) + "(Clone)" : "Player/Player0_Gun" + (bonus - 4) + "(Clone)"));
        NoErrors();
    }

    [Fact]
    public void WinningRecordsStarsUnlocksTheNextStagePaysAndDoublesForAnAd()
    {
        ToBattle(0);
        Advertising.LoadRewardedAdForTest();
        WinTheStage();
        // A clean win of stage 0 must give three stars, unlock stage 1 and mark the stage's bonus
        // as taken.
        Assert.Equal((3, 1, 1), (GameManager.key_star[0], GameManager.key_stage, GameManager.BonusStage[0]));
        Assert.True(Enumerable.Range(1, 3).All(i => Shown("systemWin(Clone)/Star" + i)));
        int coins = GameManager.totalCoin;
        Tap("systemWin(Clone)/BtnDoubleBonus");
        Advertising.FinishRewardedAdForTest(true);
        Assert.Equal(coins + 800, GameManager.totalCoin);
        // The ad adds 800 coins, and the label then shows the doubled total: 800 twice is 1600.
        Assert.Equal("+ 1600", TextAt("systemWin(Clone)/BonusCoin"));
        Assert.Equal(1, DataController.GetQuestDailyByID(0).progress);

        Tap("systemWin(Clone)/BtnNext");
        Host.Wait(1);
        Assert.Equal(("GamePlay", 1), (Host.ActiveScene, GameManager.stage));
        NoErrors();
    }

    [Fact]
    public void DestroyingTheMonsterHouseWinsAndOnABossStageCallsTheBoss()
    {
        ToBattle(4);
        Assert.Equal("Defeat the boss", TextAt("UpperLeft/Mission"));
        At<MonsterHouse>("MonsterHouse").get_hit(100000000);
        Host.Step();
        // The tests treat any enemy with typeOfEnemy of 12 or more as the boss.
        EnemyController boss = GameManager.AllEnemies.Select(e => e.GetComponent<EnemyController>()).First(e => e.typeOfEnemy >= 12);
        boss.get_hitPlayer(1000000, true);
        Host.Wait(5);
        Assert.True(Shown("systemWin(Clone)"));
        Tap("systemWin(Clone)/BtnHome");
        Host.Wait(1);
        Assert.Equal("Main", Host.ActiveScene);
        NoErrors();
    }

    [Fact]
    public void ADestroyMissionsHouseHasHalfTheHealth()
    {
        ToBattle(8);
        Assert.Equal("Destroy the monster house", TextAt("UpperLeft/Mission"));
        // The test takes a house's health to be 5000 + 5000 × stage, halved on a destroy mission:
        // on stage 8 that is 45000 / 2 = 22500, which must be enough to win.
        At<MonsterHouse>("MonsterHouse").get_hit((5000 + 5000 * 8) / 2);
        Host.Wait(5);
        Assert.True(Shown("systemWin(Clone)"));
        NoErrors();
    }

    [Fact]
    public void TheBossTimerBringsOneBossWhoseEscortAloneKeepsSpawning()
    {
        ToBattle(4);
        // The e != null test uses the engine's == on GameObject, so destroyed enemies still in the
        // list are not counted.
        Func<int> bosses = () => GameManager.AllEnemies.Count(e => e != null && e.GetComponent<EnemyController>().typeOfEnemy >= 12);
        for (int second = 0; second < 70 && bosses() == 0; second++)
        {
            KillEveryEnemy();
            Host.Wait(1);
        }
        Assert.Equal(1, bosses());
        var seen = new HashSet<GameObject>(GameManager.AllEnemies);
        int before = seen.Count;
        // Runs twelve seconds' worth of frames: with a FrameTime of 0.02 that would be 600 steps,
        // gathering every enemy seen at any point.
        for (int frame = 0; frame < 12 / Host.FrameTime; frame++)
        {
            Host.Step();
            seen.UnionWith(GameManager.AllEnemies);
        }
        // While the boss lives, four to six new enemies must appear in those twelve seconds; these
        // are the escort.
        Assert.InRange(seen.Count - before, 4, 6);

        At<MonsterHouse>("MonsterHouse").get_hit(100000000);
        Host.Step();
        // Destroying the house on a stage that already has its boss must not call a second one.
        Assert.Equal(1, bosses());
        NoErrors();
    }

    [Fact]
    public void LosingShowsTheLosePanelWhoseShortcutsReopenAnUpgradeScreen()
    {
        ToBattle(0, () => { GameManager.key_stage = 4; GameManager.countAds = 6; });
        int ratings = StoreReview.Requests;
        At<MyHouse>("MyHouse").get_hitEnemy(100000000);
        Host.Wait(5);
        Assert.True(Shown("systemLose(Clone)"));
        // The first loss must ask once for a store rating.
        Assert.Equal(ratings + 1, StoreReview.Requests);
        Assert.False(Host.Tap("PointAtkSkill/BtnSkill1"));

        // The next count is even: a full-screen ad is asked for instead (none is ready).
        int asked = Advertising.InterstitialRequests;
        Tap("systemLose(Clone)/BtnReplay");
        Host.Wait(1);
        At<MyHouse>("MyHouse").get_hitEnemy(100000000);
        Host.Wait(5);
        // The second loss must not ask for a rating again, and must ask once for a full-screen ad.
        Assert.Equal((ratings + 1, asked + 1), (StoreReview.Requests, Advertising.InterstitialRequests));
        Tap("systemLose(Clone)/BtnUpgradeWeapon");
        Host.Wait(1);
        Assert.Equal("Main", Host.ActiveScene);
        Assert.True(Shown("systemWeapon(Clone)"));
        // After the shortcut, indexMain must read -1 while the weapon window is open.
        Assert.Equal(-1, GameManager.indexMain);
        NoErrors();
    }

    [Fact]
    public void PauseFreezesTheGameAndContinuesReplaysOrGoesHome()
    {
        ToBattle(0);
        Tap("UpperRight/BtnPause");
        Assert.Equal(0, Time.timeScale);
        Tap("systemPause(Clone)/BtnContinue");
        Assert.Equal(1, Time.timeScale);
        GameManager.key_sound = 0;
        Host.Step();
        // With key_sound at 0, one step must be enough for the camera's audio source to go mute.
        Assert.True(At<AudioSource>("Main Camera").mute);

        PlayerController hero = At<PlayerController>("Player");
        while (hero.currentHealth > 0) hero.get_hitEnemy(100000);
        Host.Wait(5);
        Assert.True(Shown("systemLose(Clone)"));
        Assert.Equal("dead2", Hero.GetComponentInChildren<SkeletonAnimation>().AnimationName);
        Tap("systemLose(Clone)/BtnReplay");
        Host.Wait(1);
        Assert.Equal(("GamePlay", 0), (Host.ActiveScene, GameManager.stage));
        Tap("UpperRight/BtnPause");
        Tap("systemPause(Clone)/BtnHome");
        Host.Wait(1);
        Assert.Equal("Main", Host.ActiveScene);
        NoErrors();
    }
}

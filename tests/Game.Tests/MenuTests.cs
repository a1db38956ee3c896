/*
 * Boots the game into Menu and Main and checks the main screen's features. These are the boot
 * language and quest lists, the purse and packs, the daily reward, the shop, promo packs, sound,
 * the ad gift, the rate and gift-code links, quests, saved progress and the TestGame switch. Each
 * test starts as a new player in its own save folder through Play. Most call PastTutorial, so
 * neither the tutorial nor the daily reward window gets in the way. Purchases and rewarded ads go
 * through hooks on InAppPurchasing and Advertising, which decide whether the next purchase is
 * paid, whether an ad is loaded, and whether it was watched to the end.
 */
using System.Linq;
using EasyMobile;
using I2.Loc;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void BootSetsTheLanguageTopsUpTheQuestsAndLoadsMainThroughLoading()
    {
        ToMenu();
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        Assert.Equal(30, DataController.ListSystemQuest.Count);
        Assert.Equal(6, DataController.ListQuestDaily.Count);
        Assert.True(Host.Tap("Canvas/Menu/BtnStart"));
        // Two frames after the tap, the Loading scene is up and its bar has already moved. One
        // second more reaches Main.
        Host.Step(2);
        Assert.Equal("Loading", Host.ActiveScene);
        Assert.True(At<UnityEngine.UI.Image>("Canvas/Loading/Bar").fillAmount > 0);
        Host.Wait(1);
        Assert.Equal("Main", Host.ActiveScene);
        NoErrors();
    }

    [Fact]
    public void MainShowsThePurseTheHeroTheQuestDotAndAtMostTwoPacks()
    {
        // Selecting hero 1 at level 1 puts that hero's selection marker into the scene.
        ToMain(() => { PastTutorial(); GameManager.idHero = 1; GameManager.levelHero[1] = 1; });
        Assert.Equal("20000", TextAt("Main/Top/TextCoin"));
        Assert.Equal("50", TextAt("Main/Top/TextGem"));
        Assert.NotNull(Host.Find("Hero1/De/SelectHero"));
        // Hero 0 at level 1 already meets no quest; the red dot follows the quests.
        Assert.Equal(DataController.ListSystemQuest.Any(q => q.progress >= GameManager.maxProgressSystemMission[q.idQuest]), Shown("BtnQuest/PointRed"));
        int packs = Enumerable.Range(0, 5).Count(i => Shown("Packs/BtnPack" + i));
        // Between one and two of the five pack buttons show, depending on the seeded random rolls.
        Assert.InRange(packs, 1, 2);
        Assert.False(Shown("Main/BtnGift"));
        NoErrors();
    }

    [Fact]
    public void TheDailyRewardOpensOnceADayAfterTheTutorialAndPaysInOrder()
    {
        // Only the tutorial is set here, and countDailyReward is not, so the daily reward window
        // opens on Main.
        ToMain(() => GameManager.Tutorial = 10);
        Assert.True(Shown("dailyReward(Clone)"));
        Tap("dailyReward(Clone)/Board/BtnCollect");
        // Collecting the first day adds 2000 to the 20000 start and moves that day's entry to 2.
        // After that, its collect button is hidden.
        Assert.Equal(22000, GameManager.totalCoin);
        Assert.Equal(2, GameManager.BonusDailyRewards[0]);
        Assert.False(Shown("dailyReward(Clone)/Board/BtnCollect"));
        Tap("dailyReward(Clone)/Board/BtnClose");

        // Back on Main the same day: it does not open again. A new day unlocks the next reward.
        Tap("Main/BtnShop");
        Tap("systemShop(Clone)/Board/BtnClose");
        // Moving the saved day back by one makes the reload count as a new day, so the entry for
        // the second day becomes 1.
        GameManager._saveDay--;
        Host.LoadScene("Main");
        Host.Wait(0.5f);
        Assert.False(Shown("dailyReward(Clone)"));
        Assert.Equal(1, GameManager.BonusDailyRewards[1]);
        Tap("Main/BtnEvent");
        Tap("dailyReward(Clone)/Board/BtnCollect");
        // The second day's reward is weapon 8 at level 1.
        Assert.Equal(1, GameManager.levelWeapon[8]);
        NoErrors();
    }

    [Fact]
    public void TheShopChangesGemsToCoinsSellsItemsAndSaysWhenGemsAreShort()
    {
        ToMain(PastTutorial);
        Tap("Main/BtnShop");
        Tap("Board/BtnCoinTab");
        Assert.True(Shown("systemShop(Clone)/Board/Coin"));
        Assert.False(Shown("systemShop(Clone)/Board/Gem"));
        Tap("Coin/Btn10000Coins");
        // The 10000-coin pack costs all 50 starting gems. Coins go from 20000 to 30000 and gems
        // drop to 0, and daily quest 3 records 50.
        Assert.Equal((30000, 0), (GameManager.totalCoin, GameManager.totalGem));
        Assert.Equal(50, DataController.GetQuestDailyByID(3).progress);
        Tap("Coin/Btn10000Coins");
        // With no gems left, the second tap buys nothing and raises a notification. That
        // notification is gone 2.5 seconds later.
        Assert.Equal(30000, GameManager.totalCoin);
        Assert.True(Shown("Notification(Clone)"));
        Host.Wait(2.5f);
        Assert.False(Shown("Notification(Clone)"));

        GameManager.totalGem = 100;
        Tap("Board/BtnItemTab");
        Tap("Item/BtnHealthPotion");
        // A health potion costs 30 gems, so 100 becomes 70 and one potion is held.
        Assert.Equal((1, 70), (GameManager.itemSupport[0], GameManager.totalGem));
        Assert.EndsWith("x1", TextAt("BtnHealthPotion/Count"));

        // Diamond packs go through the billing stand-in, which answers unpaid.
        Tap("Board/BtnGemTab");
        Tap("Gem/Btn400Gems");
        // The first tap is not paid, so the gems stay at 70. Once the next purchase is set to pay,
        // 400 gems arrive and the total is 470.
        Assert.Equal(70, GameManager.totalGem);
        InAppPurchasing.PayNextPurchaseForTest();
        Tap("Gem/Btn400Gems");
        Assert.Equal(470, GameManager.totalGem);
        NoErrors();
    }

    [Fact]
    public void APackShowsItsTextsGrantsNothingUnpaidAndIsHiddenOnceBought()
    {
        ToMain(PastTutorial);
        // The test uses the first pack that is shown, and the array below holds the expected
        // description for each index.
        int pack = Enumerable.Range(0, 5).First(i => Shown("Packs/BtnPack" + i));
        Tap("Packs/BtnPack" + pack);
        Assert.True(Shown("systemPack(Clone)/Board/Pack" + pack));
        Assert.Equal(new[] { "300 Gems", "60000 Coins", "Health Potion x6", "Health Potion x2", "Coins x80000" }[pack], TextAt("Pack" + pack + "/DesOne"));
        int coins = GameManager.totalCoin, gems = GameManager.totalGem;
        Tap("Pack" + pack + "/BtnBuy");
        // An unpaid buy leaves the coins, the gems and the pack's bought flag unchanged.
        Assert.Equal((coins, gems, 0), (GameManager.totalCoin, GameManager.totalGem, GameManager._promoPack[pack]));

        InAppPurchasing.PayNextPurchaseForTest();
        Tap("Pack" + pack + "/BtnBuy");
        Assert.Equal(1, GameManager._promoPack[pack]);
        // Packs pay in coins, gems or potions, so any of the three counts as granted.
        Assert.True(GameManager.totalCoin > coins || GameManager.totalGem > gems || GameManager.itemSupport[0] == 6);
        Assert.False(Shown("Pack" + pack + "/BtnBuy"));
        Assert.False(Shown("Packs/BtnPack" + pack));
        NoErrors();
    }

    [Fact]
    public void SoundTurnsOffForButtonsAndStaysOffAcrossScreens()
    {
        ToMain(PastTutorial);
        AudioSource source = AudioController.Instance.GetComponent<AudioSource>();
        Tap("Main/Top/BtnSetting");
        Tap("systemSetting(Clone)/Board/BtnSound");
        Assert.Equal(0, GameManager.key_sound);
        // The count is taken after the sound is turned off, so any sound the shop opening played
        // would raise it.
        int played = source.playCount;
        Tap("systemSetting(Clone)/Board/BtnClose");
        Tap("Main/BtnShop");
        Assert.Equal(played, source.playCount);
        NoErrors();
    }

    [Fact]
    public void TheGiftWaitsForAnAdAndACompletedAdPaysWhileASkippedOneDoesNot()
    {
        ToMain(PastTutorial);
        Assert.False(Shown("Main/BtnGift"));

        Advertising.LoadRewardedAdForTest();
        // The gift button shows only when an ad is loaded, so Main is entered again through Boot
        // and Menu.
        ToMain();
        Tap("Main/BtnGift");
        Tap("systemWatchAds(Clone)/Board/BtnWatch");
        int coins = GameManager.totalCoin, gems = GameManager.totalGem;
        // A skipped ad pays nothing.
        Advertising.FinishRewardedAdForTest(false);
        Assert.Equal((coins, gems), (GameManager.totalCoin, GameManager.totalGem));

        Advertising.LoadRewardedAdForTest();
        Host.LoadScene("Main");
        Host.Wait(0.5f);
        Tap("Main/BtnGift");
        Tap("systemWatchAds(Clone)/Board/BtnWatch");
        // The gift button hides as soon as watching starts.
        Assert.False(Shown("Main/BtnGift"));
        Advertising.FinishRewardedAdForTest(true);
        // BonusGift picks the reward: 2000 coins for 0, 10 gems otherwise.
        if (GameManager.BonusGift == 0) Assert.Equal(coins + 2000, GameManager.totalCoin);
        else Assert.Equal(gems + 10, GameManager.totalGem);
        NoErrors();
    }

    [Fact]
    public void RateOpensTheStoreAndTheGiftCodeOpensThePage()
    {
        ToMain(PastTutorial);
        Application.OpenedURLs.Clear();
        Tap("Main/BtnRate");
        Assert.Equal(1, GameManager.key_rate);
        // Rating sets key_rate and opens the store page for this app's identifier.
        Assert.Equal("market://details?id=" + Application.identifier, Application.OpenedURLs[0]);
        Tap("Main/BtnGiftCode");
        Assert.Equal(2, Application.OpenedURLs.Count);
        Host.Wait(1);
        // The gift code opens one link at once and a second, https, link a second later.
        Assert.Equal(3, Application.OpenedURLs.Count);
        Assert.StartsWith("https://", Application.OpenedURLs[2]);

        // The page opened in its app, taking the player out of the game: no browser page after.
        Tap("Main/BtnGiftCode");
        Host.Pause(true);
        Host.Pause(false);
        Host.Wait(2);
        // After the pause and resume, only the first link opens, so the count goes from 3 to 4.
        Assert.Equal(4, Application.OpenedURLs.Count);
        NoErrors();
    }

    [Fact]
    public void QuestsFollowTheMissionEventsAndPayOnceClaimed()
    {
        ToMain(() => { PastTutorial(); GameManager.totalGem = 300; });
        Tap("Main/BtnShop");
        Tap("Board/BtnCoinTab");
        // 300 gems are set so the 80000-coin pack can be bought before the mission event fires.
        Tap("Coin/Btn80000Coins");
        Tap("systemShop(Clone)/Board/BtnClose");
        EventManager.TriggerEvent("MissionSystem", 11, 1, null);
        Assert.Equal(1, DataController.GetQuestSystemByID(11).progress);
        // After these steps, system quest 0 also reads 1.
        Assert.Equal(1, DataController.GetQuestSystemByID(0).progress);

        Tap("Main/BtnQuest");
        Assert.True(Shown("Board/BtnDaily/PointRed"));
        Tap("Board/BtnDaily");
        Assert.True(Shown("systemQuest(Clone)/Board/Daily"));
        int coins = GameManager.totalCoin;
        // The first quest row found is the one claimed, and the checks below expect it to be daily
        // quest 3.
        Tap("Daily/Content/questRow(Clone)/BtnReceive");
        Assert.Equal(coins + GameManager.bonusDailyQuest[3], GameManager.totalCoin);
        Assert.Equal(1, DataController.GetQuestDailyByID(3).starQuest);
        Assert.False(Shown("Board/BtnDaily/PointRed"));
        Tap("systemQuest(Clone)/Board/BtnClose");
        NoErrors();
    }

    [Fact]
    public void ProgressIsKeptFromOneRunToTheNext()
    {
        ToMain(PastTutorial);
        Tap("Main/BtnShop");
        Tap("Board/BtnCoinTab");
        Tap("Coin/Btn10000Coins");
        GameManager.levelHero[0] = 5;
        GameManager.key_star[0] = 3;
        GameManager.key_stage = 4;
        GameManager.stage = 3;
        // Quitting writes the save.
        Host.Quit();

        // Resetting the host, starting a new player and clearing the daily quests empties memory.
        // Every value checked after Menu must then come from the save.
        Host.Reset();
        GameManager.NewPlayer();
        DataController.ListQuestDaily.Clear();
        ToMenu();
        Assert.Equal((30000, 0, 5, 3, 4, 10), (GameManager.totalCoin, GameManager.totalGem, GameManager.levelHero[0],
            GameManager.key_star[0], GameManager.key_stage, GameManager.Tutorial));
        Assert.Equal(1, GameManager.BonusDailyRewards[0]);
        Assert.Equal(50, DataController.GetQuestDailyByID(3).progress);
        // The current stage is not carried over and comes back as 0.
        Assert.Equal(0, GameManager.stage);
        NoErrors();
    }

    [Fact]
    public void TestGameGivesARichPurseAndEveryStage()
    {
        ToMain();
        Host.LoadScene("Main");
        At<TestGame>("TestGame").isTest = true;
        // One frame after isTest is set, the rich purse, every stage and three stars on all stages
        // are applied, and no tutorial is shown.
        Host.Step();
        Assert.Equal((1000000, 10000, 75), (GameManager.totalCoin, GameManager.totalGem, GameManager.key_stage));
        Assert.Null(Host.Find("Tutorial(Clone)"));
        Assert.All(GameManager.key_star, s => Assert.Equal(3, s));
    }
}

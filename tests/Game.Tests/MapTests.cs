/*
 * Plays the stage map scene end to end through the shared Play helpers. Each test sets the
 * player's state in the callback handed to ToMap, then taps map buttons and checks scene objects
 * and GameManager statics. The tests cover chapter paging, the star count and its bonus, the stage
 * window with squad picking and slot buying, and the world-space stages.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : Play
{
    /// <summary>
    /// The callback runs after PastTutorial, so it can override those fields. It runs before Start
    /// is tapped, so Main and SelectMap read the state it sets.
    /// </summary>
    static void ToMap(System.Action player)
    {
        ToMain(() => { PastTutorial(); player(); });
        Tap("Main/PointBtn/BtnStart");
        Assert.Equal("SelectMap", Host.ActiveScene);
    }

    [Fact]
    public void TheMapShowsChaptersStagesStarsAndTheStarBonus()
    {
        ToMap(() =>
        {
            // Stage 0 has one star and the other nineteen have three each, so the total is 1 + 19
            // × 3 = 58, the count the bonus text checks.
            GameManager.key_stage = 20;
            for (int i = 0; i < 20; i++) GameManager.key_star[i] = i == 0 ? 1 : 3;
        });
        Assert.Equal(0, At<RectTransform>("Map/1").anchoredPosition.x);
        Assert.True(Shown("UI/BtnBackMap"));
        Assert.False(Shown("UI/BtnNextMap"));
        Assert.Equal("58 / 225", TextAt("UI/Bonus/TextStars"));

        Tap("UI/BtnBackMap");
        Assert.Equal(0, At<RectTransform>("Map/0").anchoredPosition.x);
        Assert.True(Shown("UI/BtnNextMap"));
        Assert.Equal("1-1", TextAt("Map/0/S0/T"));
        // One star on stage 1-1 gives one star1 sprite and two star0 sprites.
        Assert.Equal(new[] { "star1", "star0", "star0" }, Enumerable.Range(0, 3).Select(i => At<Image>("Map/0/S0/St/" + i).sprite.name));
        // With key_stage 20, S21 is not tappable yet. S20 carries the effect clone.
        Assert.False(Host.Tap("Map/1/S21"));
        Assert.True(Host.Find("Map/1/S20/eff(Clone)") != null);

        Tap("UI/Bonus/BtnReceive");
        // Coins go from the starting 20000 to 25000, which matches the +5000 toast.
        Assert.Equal((25000, 1), (GameManager.totalCoin, GameManager.bonusStars));
        Assert.Equal("+5000", TextAt("bonusToast(Clone)/TextCoin"));
        Assert.True(At<Button>("UI/Bonus/BtnReceive").interactable);

        Tap("UI/Top/BtnAddGem");
        Assert.True(Shown("systemShop(Clone)/Board/Gem"));
        // While the shop board is open, the back button takes no tap. Host.Tap is asserted false
        // here instead of going through Tap, which would fail.
        Assert.False(Host.Tap("UI/Top/BtnBack"));
        Tap("systemShop(Clone)/Board/BtnClose");
        Tap("UI/Top/BtnBack");
        // One more frame lets the scene change land.
        Host.Step();
        Assert.Equal("Main", Host.ActiveScene);
        NoErrors();
    }

    [Fact]
    public void TheStageWindowShowsEnemiesPicksTheSquadSellsASlotAndStartsTheBattle()
    {
        // Unlocking unit 1 makes Unit1 pickable, while Unit2 stays locked.
        ToMap(() => GameManager.levelUnit[1] = 1);
        Tap("Map/0/S0");
        Assert.Equal("Stage 1", TextAt("windowStage(Clone)/Board/TextStage"));
        Assert.Equal(GameManager.DataEnemy[0].Length, Enumerable.Range(0, 5).Count(i => Shown("Board/Info/Enemy" + i)));

        Tap("Board/Info/BtnContinue");
        Assert.True(Shown("windowStage(Clone)/Board/Pick"));
        Assert.False(Host.Tap("Board/Pick/Units/Unit2"));
        Tap("Board/Pick/Units/Unit1");
        // Unit0 is already in the squad, so Unit1 fills the next slot. Tapping Unit0 then takes it
        // out, and the rest shift down to give 1, -1, -1, -1.
        Assert.Equal(new[] { 0, 1, -1, -1 }, GameManager.unitBattle);
        Tap("Board/Pick/Units/Unit0");
        Assert.Equal(new[] { 1, -1, -1, -1 }, GameManager.unitBattle);

        Tap("Board/Pick/Lock3");
        Tap("Board/Pick/Noti/BtnOK");
        // With the starting 50 gems, the slot can't be paid for, so the limit stays at 2 and a
        // notification shows.
        Assert.Equal(2, GameManager.maxUnitBattle);
        Assert.True(Shown("Notification(Clone)"));
        GameManager.totalGem = 150;
        Tap("Board/Pick/Lock3");
        Assert.Equal("Purchase with 100", TextAt("Board/Pick/Noti/TextPrice"));
        Tap("Board/Pick/Noti/BtnOK");
        // The slot costs 100 gems, so 150 becomes 50 and the limit rises to 3.
        Assert.Equal((3, 50), (GameManager.maxUnitBattle, GameManager.totalGem));
        Assert.False(Shown("Board/Pick/Lock3"));

        Tap("Board/Pick/BtnBattle");
        Host.Wait(1);
        Assert.Equal("GamePlay", Host.ActiveScene);
        NoErrors();
    }

    [Fact]
    public void WorldStagesUnlockByChapterAndAreFoughtOnce()
    {
        ToMap(() => { GameManager.key_stage = 20; GameManager.fightingWorldSpace[0] = 1; });
        Tap("UI/BtnWorldSpace");
        // With key_stage 20, World0 and World1 are open and World2 to World4 stay locked.
        Assert.Equal(new[] { false, false, true, true, true }, Enumerable.Range(0, 5).Select(i => Shown("Board/World" + i + "/Lock")));
        // World0 is already marked as fought through fightingWorldSpace[0], so it takes no tap.
        Assert.False(Host.Tap("Board/World0"));
        Assert.False(Host.Tap("Board/World2"));
        Tap("Board/World1");
        Assert.Equal(76, GameManager.stage);
        Assert.Equal("World Space", TextAt("windowStage(Clone)/Board/TextStage"));
        NoErrors();
    }
}

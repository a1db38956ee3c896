/*
 * Holds all game state as static fields: the player's saved values, the values of the current run
 * and battle, and the balance tables other code reads. The static constructor runs NewPlayer
 * before first use, so every saved array exists before DataController.Load copies a save into it;
 * Load also calls NewPlayer again to reset before copying. The stage tables are built once by
 * small generators: per-stage health and damage multipliers, plus the enemy ids for each stage,
 * with a boss added every fifth stage. ShowNotification places a notice prefab under a given UI
 * parent.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's state, the per-battle state and the balance tables, all static.
/// </summary>
public static class GameManager
{
    // ---------------- player values (saved by DataController) ----------------
    public static int totalCoin, totalGem;
    /// <summary>
    /// Index of the chosen hero, sword and gun.
    /// </summary>
    public static int idHero, idSword, idGun;
    /// <summary>
    /// NewPlayer sets these lengths (three heroes, twelve weapons, seven units, three towers). Load
    /// keeps them, because it copies saved values into these arrays instead of replacing them.
    /// </summary>
    public static int[] levelHero, levelWeapon, levelUnit, levelTower;
    public static int levelMaster;
    public static int[] unitBattle;
    public static int maxUnitBattle;
    public static int[] numberMaxUnit;
    public static int[] itemSupport;
    public static int key_stage;
    public static int[] key_star, BonusStage, fightingWorldSpace;
    public static int bonusStars;
    public static int[] BonusDailyRewards;
    public static int _saveDay;
    public static int[] _promoPack;
    public static int Tutorial;
    public static int key_sound, key_rate, countAds;

    // ---------------- per run / per battle values (not saved) ----------------
    public static int stage;
    public static bool isStop;
    public static bool isMSGamePlay;
    /// <summary>
    /// NewPlayer clears these lists rather than replacing them, so other code holding them keeps
    /// the same list objects.
    /// </summary>
    public static List<GameObject> AllEnemies = new List<GameObject>();
    public static List<GameObject> Allies = new List<GameObject>();
    /// <summary>
    /// One count per unit type, seven in all, matching levelUnit and baseInfoUnit.
    /// </summary>
    public static int[] numberUnitBattle = new int[7];
    public static int TutorialNoSave;
    public static int countDailyReward;
    public static int indexLoading;
    public static int indexMain = -1;
    public static int BonusGift;

    // ---------------- balance tables ----------------
    public static int[][] infoPlayer = {
        new int[] { 583, 247, 55 },
        new int[] { 2310, 1485, 220 },
        new int[] { 3465, 2475, 330 } };
    /// <summary>
    /// For each hero, the same three stats as infoPlayer.
    /// </summary>
    public static int[][] IncreaseinfoPlayer = {
        new int[] { 297, 127, 28 },
        new int[] { 528, 202, 35 },
        new int[] { 803, 432, 45 } };
    // 0-5 swords, 6-11 guns
    public static int[] attackWeapon = { 55, 990, 1980, 3850, 7480, 11000, 49, 891, 1782, 3465, 6732, 8800 };
    /// <summary>
    /// Same layout as attackWeapon: swords at 0-5, guns at 6-11.
    /// </summary>
    public static int[] IncreaseWeapon = { 132, 154, 220, 440, 550, 2200, 119, 138, 198, 396, 495, 1760 };
    public static int[] infoMaster = { 4240, 9000, 320 };
    public static int[] IncreaseinfoMaster = { 730, 548, 53 };
    /// <summary>
    /// One row of three stats per unit type. The rows line up with the first index of
    /// IncreaseinfoUnit.
    /// </summary>
    public static int[][] baseInfoUnit = {
        new int[] { 990, 88, 132 },
        new int[] { 473, 207, 51 },
        new int[] { 387, 118, 41 },
        new int[] { 440, 449, 55 },
        new int[] { 550, 633, 66 },
        new int[] { 1650, 11385, 50 },
        new int[] { 15345, 19305, 880 } };
    // [unit][stat][level - 1]
    public static int[][][] IncreaseinfoUnit = {
        new int[][] {
            new int[] { 0, 99, 297, 594, 990, 1485, 2079, 2772, 3564, 4455, 4455 },
            new int[] { 0, 62, 155, 290, 484, 751, 1107, 1565, 2142, 2852, 4455 },
            new int[] { 0, 9, 33, 67, 112, 167, 231, 303, 385, 473, 4455 } },
        new int[][] {
            new int[] { 0, 56, 163, 324, 541, 816, 1151, 1551, 2017, 2552, 4455 },
            new int[] { 0, 192, 466, 896, 1476, 2278, 3348, 4734, 6483, 8640, 4455 },
            new int[] { 0, 6, 16, 32, 54, 82, 115, 154, 199, 251, 4455 } },
        new int[][] {
            new int[] { 0, 45, 131, 259, 433, 653, 922, 1239, 1609, 2033, 4455 },
            new int[] { 0, 95, 232, 436, 726, 1127, 1661, 2351, 3221, 4291, 4455 },
            new int[] { 0, 6, 18, 34, 58, 87, 124, 169, 223, 285, 4455 } },
        new int[][] {
            new int[] { 0, 63, 179, 352, 586, 888, 1265, 1719, 2258, 2887, 4455 },
            new int[] { 0, 218, 545, 1028, 1713, 2648, 3882, 5460, 7431, 9841, 4455 },
            new int[] { 0, 6, 18, 38, 63, 96, 137, 185, 242, 308, 4455 } },
        new int[][] {
            new int[] { 0, 68, 195, 388, 646, 976, 1381, 1864, 2428, 3080, 4455 },
            new int[] { 0, 120, 325, 628, 1047, 1597, 2294, 3152, 4188, 5417, 4455 },
            new int[] { 0, 7, 22, 45, 74, 113, 160, 216, 281, 357, 4455 } },
        new int[][] {
            new int[] { 0, 242, 484, 726, 968, 1210, 1452, 1694, 1936, 2178, 4455 },
            new int[] { 0, 1705, 3410, 5115, 6820, 8525, 10230, 11935, 13640, 15345, 4455 },
            new int[] { 0, 7, 13, 20, 26, 33, 40, 46, 53, 60, 4455 } },
        new int[][] {
            new int[] { 0, 1760, 3520, 5280, 7040, 8800, 10560, 12320, 14080, 15840, 4455 },
            new int[] { 0, 2310, 4620, 6930, 9240, 11550, 13860, 16170, 18480, 20790, 4455 },
            new int[] { 0, 85, 171, 257, 343, 429, 514, 600, 686, 772, 4455 } } };

    // Enemy types 0-11 are regular, 12-16 bosses.
    public static int[] healthAllEnemy = { 800, 900, 1000, 1100, 1200, 1300, 1400, 1500, 1600, 1700, 1800, 2000, 12000, 15000, 18000, 21000, 25000 };
    /// <summary>
    /// Covers the same 17 enemy types as healthAllEnemy, in the same order.
    /// </summary>
    public static int[] damageAllEnemy = { 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 220, 300, 330, 360, 400, 450 };
    // Per stage 0-79: health multiplier, and damage multiplier times (stage + 1).
    public static int[] hesoMau = MakeHesoMau();
    /// <summary>
    /// Both tables are filled by field initializers, which run before the static constructor, so
    /// they already exist when NewPlayer first runs.
    /// </summary>
    public static int[] hesoDamage = MakeHesoDamage();
    // Per stage 0-79: regular enemy ids first, then the boss id on a boss stage.
    public static int[][] DataEnemy = MakeDataEnemy();
    /// <summary>
    /// Six entries, as many as there are guns in attackWeapon.
    /// </summary>
    public static int[] maxBulletGun = { 10, 12, 15, 18, 20, 25 };

    // System quests: 0-2 hero levels, 3-7 stage reached, 8-10 wins, 11-15 kills, 16 HP items,
    // 17 mana items, 18 tower level, 19 (not fed), 20-24 total stars, 25-29 boss kills.
    public static int[] maxProgressSystemMission = {
        10, 10, 10, 10, 20, 40, 60, 75, 10, 50,
        100, 100, 500, 1000, 2000, 5000, 5, 5, 10, 10,
        15, 45, 90, 150, 225, 1, 3, 5, 10, 20 };
    /// <summary>
    /// Reward amounts, one per system quest, in the same order as maxProgressSystemMission.
    /// idbonusSystemQuest says whether each is paid in coins or gems; for example, quest 0 pays
    /// 5000 coins and quest 1 pays 50 gems.
    /// </summary>
    public static int[] bonusSystemQuest = {
        5000, 50, 100, 3000, 6000, 50, 100, 200, 2000, 8000,
        50, 2000, 5000, 10000, 50, 100, 3000, 3000, 50, 50,
        2000, 5000, 10000, 50, 100, 2000, 5000, 10000, 50, 100 };
    // 0 coins, 1 gems
    public static int[] idbonusSystemQuest = {
        0, 1, 1, 0, 0, 1, 1, 1, 0, 0,
        1, 0, 0, 0, 1, 1, 0, 0, 1, 1,
        0, 0, 0, 1, 1, 0, 0, 0, 1, 1 };
    // Daily quests: 0 wins, 1 boss kills, 2 kills, 3 gems spent, 4 units summoned, 5 (not fed).
    public static int[] maxProgressDailyission = { 3, 1, 50, 100, 20, 5 };
    /// <summary>
    /// Matches maxProgressDailyission by index. For example, quest 1 needs a progress of 1 and pays
    /// 10 gems.
    /// </summary>
    public static int[] bonusDailyQuest = { 1000, 10, 1000, 2000, 1000, 20 };
    public static int[] idbonusDailyQuest = { 0, 1, 0, 0, 0, 1 };

    /// <summary>
    /// Field initializers have already run by this point, so the lists NewPlayer clears are not
    /// null.
    /// </summary>
    static GameManager()
    {
        NewPlayer();
    }

    /// <summary>
    /// Sets every player value (and the per-battle values) to a new player's state.
    /// </summary>
    public static void NewPlayer()
    {
        totalCoin = 20000;
        totalGem = 50;
        idHero = 0;
        idSword = 0;
        idGun = 0;
        levelHero = new int[] { 1, 0, 0 };
        levelWeapon = new int[12];
        // The first sword (index 0) and the first gun (index 6) start at level 1; every other
        // weapon starts at 0.
        levelWeapon[0] = 1;
        levelWeapon[6] = 1;
        levelUnit = new int[] { 1, 0, 0, 0, 0, 0, 0 };
        levelTower = new int[] { 1, 0, 0 };
        levelMaster = 1;
        // Four squad slots: unit 0 in the first, -1 in the rest. maxUnitBattle starts at 2.
        unitBattle = new int[] { 0, -1, -1, -1 };
        maxUnitBattle = 2;
        numberMaxUnit = new int[] { 3, 6, 3, 4, 2, 1, 1 };
        itemSupport = new int[3];
        key_stage = 0;
        key_star = new int[75];
        BonusStage = new int[75];
        fightingWorldSpace = new int[5];
        bonusStars = 0;
        BonusDailyRewards = new int[15];
        _saveDay = 0;
        _promoPack = new int[5];
        Tutorial = 0;
        key_sound = 1;
        key_rate = 0;
        countAds = 0;

        stage = 0;
        isStop = false;
        isMSGamePlay = false;
        AllEnemies.Clear();
        Allies.Clear();
        // Replaced by a fresh zeroed array instead of being cleared.
        numberUnitBattle = new int[7];
        TutorialNoSave = 0;
        countDailyReward = 0;
        indexLoading = 0;
        indexMain = -1;
        BonusGift = 0;
    }

    /// <summary>
    /// Shows the Notification prefab under parent: type 0 not enough gems, 1 not enough coins.
    /// </summary>
    public static void ShowNotification(int type, Transform parent)
    {
        // The prefab is loaded from Resources on every call. If its root has no Notification
        // component, the type is not set, but the object is still placed.
        GameObject noti = Object.Instantiate(Resources.Load("Notification")) as GameObject;
        Notification notification = noti.GetComponent<Notification>();
        if (notification != null)
            notification.typeNotifice = type;
        // SetParent keeps the world transform by default, so the scale is reset to one and, for a
        // RectTransform, the anchored position is set to zero to sit at the parent's anchor.
        noti.transform.SetParent(parent);
        noti.transform.localScale = Vector3.one;
        RectTransform rect = noti.transform as RectTransform;
        if (rect != null)
            rect.anchoredPosition = Vector2.zero;
    }

    static int[] MakeHesoMau()
    {
        int[] heso = new int[80];
        // The multiplier rises by one every four stages: stages 0-3 give 1, stages 4-7 give 2, and
        // stage 79 gives 20.
        for (int i = 0; i < 80; i++)
            heso[i] = 1 + i / 4;
        return heso;
    }

    static int[] MakeHesoDamage()
    {
        int[] heso = new int[80];
        // The stage number plus one, times a factor that rises every eight stages. Stage 0 gives
        // 1, stage 7 gives 8, stage 8 gives 9 × 2 = 18, and stage 79 gives 80 × 10 = 800.
        for (int i = 0; i < 80; i++)
            heso[i] = (i + 1) * (1 + i / 8);
        return heso;
    }

    static int[][] MakeDataEnemy()
    {
        int[][] data = new int[80][];
        for (int s = 0; s < 80; s++)
        {
            // Up to four regular types, newer ones coming in every seven stages.
            int last = Mathf.Min(11, 1 + s / 7);
            // A window of up to four consecutive ids ending at last. Stage 0 gives 0-1, stage 14
            // gives 0-3, and stage 70 onward gives 8-11.
            int first = Mathf.Max(0, last - 3);
            List<int> ids = new List<int>();
            for (int id = first; id <= last; id++)
                ids.Add(id);
            // Stages 75-79 take bosses 12 to 16 in turn. Before that, every fifth stage (4, 9, 14,
            // ...) takes a boss that cycles through 12-16 over 25 stages: stage 4 gets 12, stage
            // 14 gets 14, stage 24 gets 16, and stage 29 starts again at 12.
            if (s >= 75)
                ids.Add(12 + s - 75);
            else if ((s + 1) % 5 == 0)
                ids.Add(12 + (s / 5) % 5);
            data[s] = ids.ToArray();
        }
        return data;
    }
}

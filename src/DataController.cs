/*
 * Keeps the player's progress in PlayerPrefs as one JSON string. Load resets GameManager to a new
 * player, then overlays whatever the saved record holds and refills the two static quest lists.
 * Save copies the current GameManager values and those lists into a SaveData record and writes it
 * back. The first instance loads in Awake and persists across scenes; saving runs on pause, on
 * quit, or whenever Save is called directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on the persistent data object of the Menu scene. Loads the saved player values and quests
/// once, and saves them when the game pauses or quits.
/// </summary>
public class DataController : MonoBehaviour
{
    /// <summary>
    /// The single PlayerPrefs key under which the whole record is stored.
    /// </summary>
    public const string SaveKey = "PlayerData";

    public static DataController Instance;
    /// <summary>
    /// Shared quest lists that the lookups search. Load empties and refills them in place, so
    /// references held elsewhere stay valid.
    /// </summary>
    public static List<QuestMain> ListSystemQuest = new List<QuestMain>();
    public static List<QuestMain> ListQuestDaily = new List<QuestMain>();

    /// <summary>
    /// Holds, field for field, the same values as the saved part of GameManager, in the shape
    /// JsonUtility writes and reads.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public int totalCoin, totalGem;
        public int idHero, idSword, idGun;
        public int[] levelHero, levelWeapon, levelUnit, levelTower;
        public int levelMaster;
        public int[] unitBattle;
        public int maxUnitBattle;
        public int[] numberMaxUnit;
        public int[] itemSupport;
        public int key_stage;
        public int[] key_star, BonusStage, fightingWorldSpace;
        public int bonusStars;
        public int[] BonusDailyRewards;
        public int _saveDay;
        public int[] _promoPack;
        public int Tutorial;
        public int key_sound, key_rate, countAds;
        public List<QuestMain> systemQuests;
        public List<QuestMain> dailyQuests;
    }

    /// <summary>
    /// Only the first instance loads. A duplicate is destroyed before it can call Load, which would
    /// reset GameManager and overwrite values changed since.
    /// </summary>
    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        Load();
    }

    void OnApplicationPause(bool pause)
    {
        // Only the moment of pausing triggers a save; resuming does nothing.
        if (pause)
            Save();
    }

    void OnApplicationQuit()
    {
        Save();
    }

    public static void Save()
    {
        SaveData data = new SaveData();
        data.totalCoin = GameManager.totalCoin;
        data.totalGem = GameManager.totalGem;
        data.idHero = GameManager.idHero;
        data.idSword = GameManager.idSword;
        data.idGun = GameManager.idGun;
        // The arrays and lists are handed over by reference, and ToJson reads them as they are at
        // the time of this call.
        data.levelHero = GameManager.levelHero;
        data.levelWeapon = GameManager.levelWeapon;
        data.levelUnit = GameManager.levelUnit;
        data.levelTower = GameManager.levelTower;
        data.levelMaster = GameManager.levelMaster;
        data.unitBattle = GameManager.unitBattle;
        data.maxUnitBattle = GameManager.maxUnitBattle;
        data.numberMaxUnit = GameManager.numberMaxUnit;
        data.itemSupport = GameManager.itemSupport;
        data.key_stage = GameManager.key_stage;
        data.key_star = GameManager.key_star;
        data.BonusStage = GameManager.BonusStage;
        data.fightingWorldSpace = GameManager.fightingWorldSpace;
        data.bonusStars = GameManager.bonusStars;
        data.BonusDailyRewards = GameManager.BonusDailyRewards;
        data._saveDay = GameManager._saveDay;
        data._promoPack = GameManager._promoPack;
        data.Tutorial = GameManager.Tutorial;
        data.key_sound = GameManager.key_sound;
        data.key_rate = GameManager.key_rate;
        data.countAds = GameManager.countAds;
        data.systemQuests = ListSystemQuest;
        data.dailyQuests = ListQuestDaily;
        PlayerPrefs.SetString(SaveKey, JsonUtility.ToJson(data));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Without a save the player starts new with empty quest lists (MenuController tops them up).
    /// </summary>
    public static void Load()
    {
        // Resetting first means a missing key, an unreadable record, or a field absent from an
        // older record leaves the new-player value. This also clears the per-battle values.
        GameManager.NewPlayer();
        ListSystemQuest.Clear();
        ListQuestDaily.Clear();
        if (!PlayerPrefs.HasKey(SaveKey))
            return;
        SaveData data = JsonUtility.FromJson<SaveData>(PlayerPrefs.GetString(SaveKey));
        if (data == null)
            return;
        GameManager.totalCoin = data.totalCoin;
        GameManager.totalGem = data.totalGem;
        GameManager.idHero = data.idHero;
        GameManager.idSword = data.idSword;
        GameManager.idGun = data.idGun;
        // Copy writes into the arrays NewPlayer made, so their lengths never change. A longer
        // saved array is cut; a shorter one leaves the tail at its default. For example, 60 saved
        // stars fill key_star[0..59], and entries 60 to 74 stay 0.
        Copy(data.levelHero, GameManager.levelHero);
        Copy(data.levelWeapon, GameManager.levelWeapon);
        Copy(data.levelUnit, GameManager.levelUnit);
        Copy(data.levelTower, GameManager.levelTower);
        GameManager.levelMaster = data.levelMaster;
        Copy(data.unitBattle, GameManager.unitBattle);
        GameManager.maxUnitBattle = data.maxUnitBattle;
        Copy(data.numberMaxUnit, GameManager.numberMaxUnit);
        Copy(data.itemSupport, GameManager.itemSupport);
        GameManager.key_stage = data.key_stage;
        Copy(data.key_star, GameManager.key_star);
        Copy(data.BonusStage, GameManager.BonusStage);
        Copy(data.fightingWorldSpace, GameManager.fightingWorldSpace);
        GameManager.bonusStars = data.bonusStars;
        Copy(data.BonusDailyRewards, GameManager.BonusDailyRewards);
        GameManager._saveDay = data._saveDay;
        Copy(data._promoPack, GameManager._promoPack);
        GameManager.Tutorial = data.Tutorial;
        GameManager.key_sound = data.key_sound;
        GameManager.key_rate = data.key_rate;
        GameManager.countAds = data.countAds;
        // These null checks keep the lists empty when the record has none.
        if (data.systemQuests != null)
            ListSystemQuest.AddRange(data.systemQuests);
        if (data.dailyQuests != null)
            ListQuestDaily.AddRange(data.dailyQuests);
    }

    /// <summary>
    /// A null saved array is skipped, leaving the new-player values in place.
    /// </summary>
    static void Copy(int[] from, int[] to)
    {
        if (from != null)
            Array.Copy(from, to, Math.Min(from.Length, to.Length));
    }

    /// <summary>
    /// Returns the first quest with that id, or null when none has it.
    /// </summary>
    public static QuestMain GetQuestSystemByID(int id)
    {
        return ListSystemQuest.Find(q => q.idQuest == id);
    }

    public static QuestMain GetQuestDailyByID(int id)
    {
        return ListQuestDaily.Find(q => q.idQuest == id);
    }
}

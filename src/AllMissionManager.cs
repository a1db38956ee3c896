/*
 * Persistent singleton that turns "MissionSystem" and "MissionDaily" events into quest progress.
 * Each event carries the quest id in data and the increment in data2, both parsed from their
 * string form, and the increment is added to the quest fetched from DataController.
 */
using UnityEngine;

public class AllMissionManager : MonoBehaviour {

    public static AllMissionManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    private void OnEnable()
    {
        EventManager.RegisterListener("MissionSystem", SystemMission);
        EventManager.RegisterListener("MissionDaily", DailyMission);
    }

    private void OnDisable()
    {
        EventManager.RemoveListener("MissionSystem", SystemMission);
        EventManager.RemoveListener("MissionDaily", DailyMission);
    }

    void SystemMission(EventParam param)
    {
        // int.Parse throws if the text is not an integer, and a negative value lowers progress.
        // For example, data "3" and data2 "2" add 2 to quest 3.
        int progress = int.Parse(param.data2.ToString());//progress can increate
        QuestMain tempQuest = DataController.GetQuestSystemByID(int.Parse(param.data.ToString()));
        tempQuest.progress += progress;
    }

    void DailyMission(EventParam param)
    {
        int progress = int.Parse(param.data2.ToString());//progress can increate
        QuestMain tempQuest = DataController.GetQuestDailyByID(int.Parse(param.data.ToString()));
        tempQuest.progress += progress;
    }
}

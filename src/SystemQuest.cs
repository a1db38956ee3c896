/*
 * Runs the quest dialog. Start pops the board in, selects the first tab, sets the tab red dots,
 * then creates one QuestController row per system quest under content[0] and one per daily quest
 * under content[1]. Rows call SetPointRedAgain after a reward is received. Closing refreshes the
 * main menu dot, then shrinks and destroys the dialog.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SystemQuest : MonoBehaviour
{
    public GameObject quest;

    /// <summary>
    /// Parallel per tab: OnclickBtnAll activates the pair at the chosen id and deactivates all
    /// others, so systemAll needs at least as many entries as btnOn.
    /// </summary>
    public GameObject[] btnOn, systemAll;
    public GameObject pointRedQuestSystem, pointRedQuestDaily;
    public Transform board;
    /// <summary>
    /// The index equals the quest type passed to LoadMission: 0 system, 1 daily.
    /// </summary>
    public Transform[] content;
    public Transform pointParent;

    public MainController _main;

    // Start is called before the first frame update
    void Start()
    {
        AnimStart();
        OnclickBtnAll(0);
        SetPointRed();
        InstanceSystemQuest();
        InstanceDailyQuest();
    }

    /// <summary>
    /// Only rows that are complete and not yet received get true, which moves them to the top.
    /// </summary>
    void InstanceSystemQuest()
    {
        for (int i = 0; i < DataController.ListSystemQuest.Count; i++)
        {
            if (DataController.ListSystemQuest[i].starQuest < 1)
            {
                if (DataController.ListSystemQuest[i].progress >=
            GameManager.maxProgressSystemMission[i])
                {
                    LoadMission(DataController.ListSystemQuest[i], 0, true);
                }
                else
                {
                    LoadMission(DataController.ListSystemQuest[i], 0, false);
                }
            }
            else
            {
                LoadMission(DataController.ListSystemQuest[i], 0, false);
            }
        }
    }
    void InstanceDailyQuest()
    {
        for (int i = 0; i < DataController.ListQuestDaily.Count; i++)
        {
            if (DataController.ListQuestDaily[i].starQuest < 1)
            {
                if (DataController.ListQuestDaily[i].progress >=
            GameManager.maxProgressDailyission[i])
                {
                    LoadMission(DataController.ListQuestDaily[i], 1, true);
                }
                else
                {
                    LoadMission(DataController.ListQuestDaily[i], 1, false);
                }
            }
            else
            {
                LoadMission(DataController.ListQuestDaily[i], 1, false);
            }
        }

    }

    void LoadMission(QuestMain _qus, int _type, bool isComplete)
    {
        GameObject questObject = Instantiate(quest);
        Transform t = questObject.transform;
        t.SetParent(content[_type]);
        // Each ready row moves to the front, so ready rows end up in reverse list order. For
        // example, ready quests 2 and 5 show as 5, 2, then the rest.
        if (isComplete) t.SetAsFirstSibling();
        t.localScale = Vector3.one;
        t.localPosition = Vector3.zero;
        // These fields are set right after Instantiate, before the row's Start runs, so Start sees
        // them.
        QuestController questController = questObject.GetComponent<QuestController>();
        questController.typeQuest = _type;
        questController._Quest = _qus;
        questController._systemQuest = this;
    }

    void AnimStart()
    {
        // Starts at 0.1 scale and springs to full size in 0.5 s, overshooting slightly with
        // OutBack.
        board.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        board.DOScale(1, 0.5f).SetEase(Ease.OutBack);
    }

    public void OnclickBtnAll(int id)
    {
        AudioController.Instance.SoundBtnAll();
        for (int i = 0; i < btnOn.Length; i++)
        {
            if (i == id)
            {
                btnOn[i].SetActive(true);
                systemAll[i].SetActive(true);
            }
            else
            {
                btnOn[i].SetActive(false);
                systemAll[i].SetActive(false);
            }
        }
    }

    public void OnclickClose()
    {
        AudioController.Instance.SoundBtnAll();
        // Refreshed before the close animation so the menu dot reflects rewards received in this
        // dialog.
        if (_main != null) _main.SetPointRed();
        // Destroying in OnComplete lets the shrink animation finish first.
        board.DOScale(0.1f, 0.25f).SetEase(Ease.Linear).
        OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void SetPointRedAgain()
    {
        SetPointRed();
    }

    /// <summary>
    /// Same test as MainController.SetPointRed, but kept separately per tab: progress at or above
    /// its maximum with starQuest below 1.
    /// </summary>
    public void SetPointRed()
    {
        bool isShowRedSys = false;
        bool isShowRedDaily = false;
        //CheckSys
        for (int i = 0; i < DataController.ListSystemQuest.Count; i++)
        {
            if (DataController.ListSystemQuest[i].progress >= GameManager.maxProgressSystemMission[i] &&
             DataController.ListSystemQuest[i].starQuest < 1)
            {
                isShowRedSys = true;
                break;
            }
        }
        //CheckDaily
        for (int i = 0; i < DataController.ListQuestDaily.Count; i++)
        {
            if (DataController.ListQuestDaily[i].progress >= GameManager.maxProgressDailyission[i] &&
             DataController.ListQuestDaily[i].starQuest < 1)
            {
                isShowRedDaily = true;
                break;
            }
        }

        if (isShowRedSys)
        {
            pointRedQuestSystem.SetActive(true);
        }
        else
        {
            pointRedQuestSystem.SetActive(false);
        }

        if (isShowRedDaily)
        {
            pointRedQuestDaily.SetActive(true);
        }
        else
        {
            pointRedQuestDaily.SetActive(false);
        }
    }
}

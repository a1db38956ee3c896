/*
 * Shows one row of the quest list. SystemQuest creates the row and fills typeQuest, _Quest and
 * _systemQuest before Start runs. Start picks a localized title by type and quest id, then draws
 * progress, bonus and button state from GameManager tables indexed by that id. Receiving raises
 * starQuest, credits coins or gems, redraws the row and asks the list to refresh its red dots.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class QuestController : MonoBehaviour
{
    /// <summary>
    /// Copied from _Quest in Start; OnclickReceive relies on it, so Start must run first.
    /// </summary>
    int idQuest;
    public int typeQuest;//0. _system 1.Daily
    public QuestMain _Quest;
    //ComponentInChild
    public GameObject btnReceive;
    public GameObject Collected;
    public Image ImageBonus;
    public Image clipProgress;
    public Text textNameMission;
    public Text textBonus;
    public Text textProgress;

    public Sprite[] SpriteBonus;

    public SystemQuest _systemQuest;

    // Start is called before the first frame update
    void Start()
    {
        idQuest = _Quest.idQuest;
        if (typeQuest == 0)
        {
            SetTextNameMission();
            SetBtnAndBonusSystemQuest();
        }
        else
        if (typeQuest == 1)
        {
            SetTextNameMissionDaily();
            SetBtnAndBonusDailyQuest();
        }
    }

    private void SetTextNameMission()
    {
        textNameMission.text = ScriptLocalization.Get("Quest/Quest_System_" + idQuest);
    }
    private void SetTextNameMissionDaily()
    {
        textNameMission.text = ScriptLocalization.Get("Quest/Quest_Daily_" + idQuest);
    }

    public void SetBtnAndBonusSystemQuest()
    {
        // starQuest below 1 means the reward is not yet received. The float cast keeps the fill
        // from rounding to 0 under integer division: progress 3 of maximum 10 gives 0.3.
        if (_Quest.starQuest < 1)
        {
            if (_Quest.progress >=
            GameManager.maxProgressSystemMission[_Quest.idQuest])
            {
                btnReceive.SetActive(true);
                clipProgress.fillAmount = 1;
            }
            else
            {
                btnReceive.SetActive(false);
                clipProgress.fillAmount = (float)_Quest.
                progress / GameManager.maxProgressSystemMission[_Quest.idQuest];
            }
            Collected.SetActive(false);
            textProgress.text = _Quest.progress +
            "/" + GameManager.maxProgressSystemMission[_Quest.idQuest];
            textBonus.text = "+" + GameManager.bonusSystemQuest[_Quest.idQuest];
            // SpriteBonus is indexed by bonus id, which AddBonus treats as 0 coin and 1 gem.
            ImageBonus.sprite = SpriteBonus[GameManager.idbonusSystemQuest[_Quest.idQuest]];
            ImageBonus.SetNativeSize();
        }
        else
        {
            // The received state shows Collected and hides the count and bonus texts.
            btnReceive.SetActive(false);
            Collected.SetActive(true);
            clipProgress.fillAmount = 1;
            textProgress.gameObject.SetActive(false);
            textBonus.gameObject.SetActive(false);
        }
    }

    public void SetBtnAndBonusDailyQuest()
    {
        if (_Quest.starQuest < 1)
        {
            if (_Quest.progress >=
            GameManager.maxProgressDailyission[idQuest])
            {
                btnReceive.SetActive(true);
                clipProgress.fillAmount = 1;
            }
            else
            {
                btnReceive.SetActive(false);
                clipProgress.fillAmount = (float)_Quest.
                progress / GameManager.maxProgressDailyission[idQuest];
            }
            textProgress.text = _Quest.progress +
            "/" + GameManager.maxProgressDailyission[idQuest];
            textBonus.text = "+" + GameManager.bonusDailyQuest[idQuest];
            ImageBonus.sprite = SpriteBonus[GameManager.idbonusDailyQuest[idQuest]];
            ImageBonus.SetNativeSize();
        }
        else
        {
            btnReceive.SetActive(false);
            clipProgress.fillAmount = 1;
            textProgress.gameObject.SetActive(false);
            textBonus.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// starQuest is raised before the redraw, so the refresh takes the received branch and hides
    /// the button.
    /// </summary>
    public void OnclickReceive()
    {
        AudioController.Instance.SoundBtnAll();
        _Quest.starQuest++;
        //MoneyBonus
        if (typeQuest == 0)
        {
            AddBonus(GameManager.idbonusSystemQuest[idQuest], GameManager.bonusSystemQuest[idQuest]);
            SetBtnAndBonusSystemQuest();
        }
        else if (typeQuest == 1)
        {
            AddBonus(GameManager.idbonusDailyQuest[idQuest], GameManager.bonusDailyQuest[idQuest]);
            SetBtnAndBonusDailyQuest();
        }
        _systemQuest.SetPointRedAgain();
    }

    /// <summary>
    /// Bonus ids other than 0 and 1 grant nothing.
    /// </summary>
    void AddBonus(int idBonus, int bonus)
    {
        switch (idBonus)
        {
            case 0://Coin
                GameManager.totalCoin += bonus;
                break;
            case 1://Gem
                GameManager.totalGem += bonus;
                break;
            default:
                break;
        }
    }

}

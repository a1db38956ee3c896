/*
 * Win screen that settles the stage result on Start. It records the best star count, unlocks the
 * next stage and credits a coin and gem bonus. It also hides Next and Replay on the last stages,
 * shows a one-time tutorial on the home button and reports mission progress. A video offer credits
 * the bonus a second time. It hands itself to AdsVideoController in Awake, before Start runs.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.UI.Button;

public class SystemWinController : MonoBehaviour
{
    public int stars;
    int crrStage;

    /// <summary>
    /// Coin bonus for first clears of stages 0–74; repeat clears get a quarter of it.
    /// </summary>
    int[] Bonus = new int[]
    {
        800,800,1000,1000,1200,
        1200,1400,1400,1400,1500,
        1500,1800,2000,2000,2500,
        1700,1800,1900,2000,2200,
        2400,2400,2600,2800,3000,

        3200,3400,3600,3600,5000,
        3800,4000,4000,4200,4500,
        4500,4600,4600,4800,5000,
        5000,5200,5200,5500,8000,

        5500,5800,5800,6000,6000,
        6200,6500,6500,6800,7000,
        7000,7200,7200,7500,12000,
        7500,7800,7800,8000,8000,

        8200,8500,8500,8800,9000,
        9200,9200,9500,9500,18000
    };

    /// <summary>
    /// World space stages 75–79 use this table and the gem table below, indexed by stage minus 75.
    /// </summary>
    int[] bonusGoldWorldSpace = new int[]
{
        10000, 30000, 50000, 80000, 120000
};
    int[] bonusGemWorldSpace = new int[]
    {
        50, 100, 150, 200, 250
    };

    int _bnsCoin;
    int _bnsGem;

    public Transform pointMid;
    public Transform btnHome;
    public GameObject btnNext;
    public GameObject btnReplay;
    public GameObject[] StarsAll;
    GameObject tu;
    public GameObject btnDoubleBonus;
    public Text textBonusCoin;
    public Text textBonusGem;
    public Sprite[] spriteHeroShow;
    public AdsFullController _adsFull;

    void Awake()
    {
        AdsVideoController._SystemWin = this;
    }

    void Start()
    {
        btnDoubleBonus.SetActive(false);
        AudioController.Instance.SoundWin();
        // Must be read before SetStars, which increments GameManager.stage; Replay and Next rely
        // on this saved value.
        crrStage = GameManager.stage;
        SetStars();
        SetBonus();
        SetButton();
        if(GameManager.Tutorial == 0)
        {
            ShowTutorial(btnHome);
            GameManager.Tutorial = 1;
            GameManager.TutorialNoSave = 10;
        }
        // Sends ids 8, 9 and 10 to "MissionSystem", each with an amount of 1.
        for (int i = 8; i < 11; i++)
        {
            EventManager.TriggerEvent("MissionSystem", i, 1);
        }
        EventManager.TriggerEvent("MissionDaily", 0, 1);
        _adsFull.CheckshowAdsFull();
        if (AdsVideoController.IsRewardedAdReady())
        {
            btnDoubleBonus.SetActive(true);
        }
    }

    void SetButton()
    {
        // Stage 74 hides only Next; stages 75 and above hide both Next and Replay.
        if(crrStage >= 74)
        {
            btnNext.SetActive(false);
        }
        if(crrStage > 74)
        {
            btnReplay.SetActive(false);
        }
    }

    void ShowTutorial(Transform btn)
    {
        tu = (GameObject)Instantiate(Resources.Load("Tutorial"));
        tu.GetComponent<TutorialController>().SystemWinControllerTut(this);
        Transform trans = tu.transform;
        trans.SetParent(pointMid);
        trans.localScale = Vector3.one;
        trans.position = btn.position;
        btn.SetParent(tu.transform);
        // Index 1 puts the button after the tutorial's first child, so it draws on top of that
        // child.
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;
        btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
    }

    void SetStars()
    {
        for (int i = 0; i < StarsAll.Length; i++)
        {
            if (i < stars)
            {
                StarsAll[i].SetActive(true);
            }
            else
            {
                StarsAll[i].SetActive(false);
            }
        }
        // The coroutine waits 0.25 s before each star, so the stars pop in one by one after Start
        // has finished.
        StartCoroutine(RunStarWin());
        if (crrStage < 75)
        {
            if (GameManager.key_star[crrStage] < stars)
            {
                GameManager.key_star[crrStage] = stars;
            }
            // GameManager.stage is capped at 75, so progress never passes that index.
            if (GameManager.stage < 75)
                GameManager.stage++;
            if (GameManager.stage > GameManager.key_stage)
                GameManager.key_stage = GameManager.stage;
        }
    }
    IEnumerator RunStarWin()
    {
        for (int i = 0; i < stars; i++)
        {
            yield return new WaitForSeconds(0.25f);
            StarsAll[i].transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }

    }

    void SetBonus()
    {
        if (crrStage < 75)
        {
            if (GameManager.BonusStage[crrStage] == 0)
            {
                _bnsCoin = Bonus[crrStage];
                // First clear of stage 9: 1500 coins and 5 + 10 / 5 = 7 gems. BonusStage is
                // incremented so later clears take the else branch.
                _bnsGem = 5 + (crrStage + 1) / 5;
                GameManager.BonusStage[crrStage]++;
            }
            else
            {
                _bnsCoin = Bonus[crrStage] / 4;
                // Repeat gems come only on every fifth stage: stage 4 gives (5 + 0) / 5 = 1 and
                // stage 14 gives (5 + 5) / 5 = 2; other repeats leave _bnsGem at 0.
                if ((crrStage + 1) % 5 == 0)
                {
                    _bnsGem = (5 + 5 * ((crrStage + 1) / 15)) / 5;
                }
            }
        }
        else
        {
            _bnsCoin = bonusGoldWorldSpace[crrStage - 75];
            _bnsGem = bonusGemWorldSpace[crrStage - 75];

            // Marks this world space stage as won; its full bonus is paid on each win, with no
            // reduced repeat rate.
            GameManager.fightingWorldSpace[crrStage - 75] = 1;
        }

        textBonusCoin.text = ("+ " + _bnsCoin.ToString());
        textBonusGem.text = ("+ " + _bnsGem.ToString());
        GameManager.totalCoin += _bnsCoin;
        GameManager.totalGem += _bnsGem;
    }

    public void OnclickHome()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.indexLoading = 0;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickReplay()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.stage = crrStage;
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickNext()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.stage = crrStage + 1;
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickWatchVideoDoubleBonus()
    {
        AudioController.Instance.SoundBtnAll();
        AdsVideoController.ShowAdsDoubleBonus();
    }

    public void WatchVideoSuccess()
    {
        // Adds the same amounts again, so both the totals and the labels show double.
        GameManager.totalCoin += _bnsCoin;
        GameManager.totalGem += _bnsGem;
        textBonusCoin.text = ("+ " + (_bnsCoin * 2).ToString());
        textBonusGem.text = ("+ " + (_bnsGem * 2).ToString());
    }
}

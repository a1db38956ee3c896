/*
 * Drives the main menu screen: Start starts idle bobbing tweens, places the hero marker, copies
 * saved progress into system quest progress, shows the current tutorial step, picks random promo
 * packs, unlocks daily rewards and reopens a remembered sub-screen. Each sub-screen is a prefab
 * loaded from Resources and parented under pointMid by SetChild or under pointMid2 by
 * SetChildShop, and most of them get a back-reference to this controller. Shared state lives in
 * the GameManager and DataController statics. Update copies the coin and gem totals into the
 * labels every frame, and sub-screens call back into SetPointRed to refresh the quest red dot.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Firebase;
using EasyMobile;

public class MainController : MonoBehaviour {
    public Text textCoin;
    public Text textGem;

    /// <summary>
    /// Each entry is tweened in RunAnim with the duration at the same index in timeAnimPlayer, so
    /// this array cannot have more entries than timeAnimPlayer's three.
    /// </summary>
    public RectTransform[] _allPlayer;
    /// <summary>
    /// Indexed by GameManager.idHero in SetPickHero; selectHero is reparented under the entry for
    /// the chosen hero.
    /// </summary>
    public Transform[] DePlayer;
    /// <summary>
    /// pointMid parents screens added through SetChild and the tutorial overlays; pointMid2 parents
    /// shop screens and is handed to sub-screens as their pointParent.
    /// </summary>
    public Transform pointMid, pointMid2;
    /// <summary>
    /// Home parent that btnComeBack moves a menu button back to after ShowTutorial moved it into a
    /// tutorial overlay.
    /// </summary>
    public Transform pointBtn;
    public Transform selectHero;

    public Transform btnStart;
    public Transform btnHero;
    public Transform btnWp;
    public Transform btnUnit;
    public Transform btnHouse;
    /// <summary>
    /// Holds the newest tutorial overlay; the click listener added in ShowTutorial reads this field
    /// when the click happens, not when the listener is added.
    /// </summary>
    private GameObject tu;

    public GameObject pointRed;

    /// <summary>
    /// Parallel to hero ids; SetPickHero activates only the entry at GameManager.idHero.
    /// </summary>
    public GameObject[] AfterHero;
    /// <summary>
    /// Index i matches GameManager._promoPack[i]: SetShowPack only draws packs whose flag is 0, and
    /// SetBtnPack hides those whose flag is 1.
    /// </summary>
    public GameObject[] btnAllPack;
    public GameObject btnGift;

    /// <summary>
    /// Bob durations per figure; the differing periods keep the three figures from moving in step.
    /// </summary>
    private float[] timeAnimPlayer = { 2.75f, 2.5f, 2.2f };

    private void Awake()
    {
        // Initalize EasyMobile's runtime manager if not initalized.
        if (!RuntimeManager.IsInitialized())
            RuntimeManager.Init();
    }
    /// <summary>
    /// checkMission runs before SetPointRed so the red dot uses the freshly copied progress.
    /// CheckIndexMain runs last, so a reopened sub-screen becomes the last child of pointMid and
    /// draws above a daily reward popup opened earlier in the same Start.
    /// </summary>
    private void Start()
    {
        RunAnim();
        SetPickHero();
        checkMission();
        GameManager.TutorialNoSave = 0;
        ProgressTutorial();
        RandomGift();
        RefreshNewDay();
        SetShowPack();
        SetPointRed();
        CheckIndexMain();
        //Check Gift
        StartCoroutine(WaitForRewardedAdReady());
    }

    /// <summary>
    /// Polls every five seconds and ends as soon as a rewarded ad is ready; until then the gift
    /// button stays hidden.
    /// </summary>
    System.Collections.IEnumerator WaitForRewardedAdReady()
    {
        btnGift.SetActive(false);
        while (!AdsVideoController.IsRewardedAdReady())
        {
            yield return new WaitForSeconds(5f);
        }
        btnGift.SetActive(true);
    }

    private void CheckIndexMain()
    {
        // indexMain names the sub-screen to reopen: 0 hero, 1 weapon, 2 unit, 3 tower. It is
        // honoured only once Tutorial is above 5, the last value ProgressTutorial handles. It is
        // reset to -1 afterwards so it fires only once, and any other value is simply cleared.
        if (GameManager.Tutorial > 5 && GameManager.indexMain != -1)
        {
            switch (GameManager.indexMain)
            {
                case 0:
                    OnclickHero();
                    break;
                case 1:
                    OnclickWeapon();
                    break;
                case 2:
                    OnclickUnit();
                    break;
                case 3:
                    OnclickTower();
                    break;
            }
            GameManager.indexMain = -1;
        }
    }

    private void SetShowPack()
    {
        // Candidates must have _promoPack[i] equal to 0; pack 3 also needs levelUnit[6] to be 0
        // and pack 4 needs levelHero[2] to be 0.
        List<int> availablePacks = new List<int>();
        for (int i = 0; i < btnAllPack.Length; i++)
        {
            if (GameManager._promoPack[i] == 0)
            {
                if (i == 3)
                {
                    if (GameManager.levelUnit[6] == 0)
                    {
                        availablePacks.Add(i);
                    }
                }
                else if (i == 4)
                {
                    if (GameManager.levelHero[2] == 0)
                        availablePacks.Add(i);
                }
                else
                {
                    availablePacks.Add(i);
                }

            }
        }
        // Draws up to two distinct packs without replacement. For example, with candidates {0, 2,
        // 4} and a first roll of 1, pack 2 is shown and {0, 4} remain. With fewer candidates fewer
        // buttons are shown, and buttons that are not drawn keep their scene state.
        for (int i = 0; i < 2; i++)
        {
            if (availablePacks.Count > 0)
            {
                int randomIndex = Random.Range(0, availablePacks.Count);
                btnAllPack[availablePacks[randomIndex]].SetActive(true);
                // Remove deletes the first equal value; the list holds unique indices, so exactly
                // the drawn pack leaves.
                availablePacks.Remove(availablePacks[randomIndex]);
            }
        }
    }

    /// <summary>
    /// Only hides buttons, never shows them; it can be called from outside once pack flags change.
    /// </summary>
    public void SetBtnPack()
    {
        for (int i = 0; i < btnAllPack.Length; i++)
        {
            if (GameManager._promoPack[i] == 1)
            {
                btnAllPack[i].SetActive(false);
            }
        }
    }

    private void RandomGift()
    {
        // Random.Range with int bounds excludes the maximum, so BonusGift becomes 0 or 1.
        GameManager.BonusGift = Random.Range(0, 2);
    }

    /// <summary>
    /// Overwrites progress rather than adding to it. System quests 3 to 7 get key_stage, 18 gets
    /// levelTower[0], 0 to 2 get the matching hero level, and 20 to 24 get the star total. For
    /// example, key_star {3, 2, 0} gives 5 to each of quests 20 to 24.
    /// </summary>
    public void checkMission()
    {
        for (int i = 3; i < 8; i++)
        {
            DataController.GetQuestSystemByID(i).progress = GameManager.key_stage;
        }
        DataController.GetQuestSystemByID(18).progress = GameManager.levelTower[0];
        for (int i = 0; i < 3; i++)
        {
            DataController.GetQuestSystemByID(i).progress = GameManager.levelHero[i];
        }
        int totalStars = 0;
        for (int i = 0; i < GameManager.key_star.Length; i++)
        {
            totalStars += GameManager.key_star[i];
        }
        for (int i = 20; i < 25; i++)
        {
            DataController.GetQuestSystemByID(i).progress = totalStars;
        }
    }

    /// <summary>
    /// Steps 0 and 5 both point at the start button, steps 1 to 4 each point at one menu button,
    /// and any other value shows no tutorial.
    /// </summary>
    public void ProgressTutorial()
    {
        switch (GameManager.Tutorial)
        {
            case 0:
                TutorialSelectMap();
                break;
            case 1:
                TutorialHero();
                break;
            case 2:
                TutorialWeapon();
                break;
            case 3:
                TutorialUnit();
                break;
            case 4:
                TutorialHouse();
                break;
            case 5:
                TutorialSelectMap();
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Ids follow the tutorial step order (0 hero, 1 weapon, 2 unit, 3 house) and take the button
    /// out of the overlay's hierarchy. The start button has no case here.
    /// </summary>
    public void btnComeBack(int id)
    {
        switch (id)
        {
            case 0:
                btnHero.SetParent(pointBtn);
                break;
            case 1:
                btnWp.SetParent(pointBtn);
                break;
            case 2:
                btnUnit.SetParent(pointBtn);
                break;
            case 3:
                btnHouse.SetParent(pointBtn);
                break;
            default:
                break;
        }

    }

    void TutorialSelectMap()
    {
        ShowTutorial(btnStart);
    }

    void TutorialHero()
    {
        ShowTutorial(btnHero);
    }

    void TutorialWeapon()
    {
        ShowTutorial(btnWp);
    }

    void TutorialUnit()
    {
        ShowTutorial(btnUnit);
    }

    void TutorialHouse()
    {
        ShowTutorial(btnHouse);
    }

    /// <summary>
    /// The overlay is placed at the button's world position. The button is then moved inside it at
    /// sibling index 1, which draws it above the overlay's first child and below any later ones.
    /// Scales are reset because SetParent keeps world scale. The added listener stays on the button
    /// alongside its own handlers.
    /// </summary>
    void ShowTutorial(Transform btn)
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.GetComponent<TutorialController>().MainControllerTut(this);
        Transform t = tu.transform;
        t.SetParent(pointMid);

        t.localScale = Vector3.one;
        t.position = btn.position;

        btn.SetParent(tu.transform);
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;

        btn.GetComponent<Button>().onClick.AddListener(
                    () => tu.GetComponent<TutorialController>().OnclickHandTutorial());

    }

    /// <summary>
    /// The scale is reset because SetParent keeps world scale; (0, 35) places the marker relative
    /// to the chosen hero's slot.
    /// </summary>
    public void SetPickHero()
    {
        selectHero.SetParent(DePlayer[GameManager.idHero]);
        selectHero.localScale = Vector3.one;
        selectHero.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 35);
        for (int i = 0; i < AfterHero.Length; i++)
        {
            if (i == GameManager.idHero)
            {
                AfterHero[i].SetActive(true);
            }
            else
            {
                AfterHero[i].SetActive(false);
            }
        }
    }

    private void RunAnim()
    {
        for (int i = 0; i < _allPlayer.Length; i++)
        {
            // Rises 10 units and back forever (-1 loops, Yoyo) at constant speed.
            _allPlayer[i].DOAnchorPosY(_allPlayer[i].anchoredPosition.y + 10, timeAnimPlayer[i]).SetEase(Ease.Linear).
            SetLoops(-1, LoopType.Yoyo);
        }
    }

    private void Update()
    {
        // Refreshed every frame, so any change to the GameManager totals shows without a
        // notification.
        textCoin.text = GameManager.totalCoin.ToString();
        textGem.text = GameManager.totalGem.ToString();
    }

    public void OnclickShop()
    {
        AudioController.Instance.SoundBtnAll();
        ShowShop(0);
    }

    /// <summary>
    /// idShop is passed on as idbtnShop; the general and gem buttons pass 0 and the coin button
    /// passes 1. The shop is placed under pointMid2 rather than pointMid.
    /// </summary>
    void ShowShop(int idShop)
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemShop")) as GameObject;
        SystemShop _sys = go.GetComponent<SystemShop>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        _sys.idbtnShop = idShop;
        SetChildShop(go);
    }

    /// <summary>
    /// Also called by CheckIndexMain; unlike the shop and quest buttons, it plays no click sound.
    /// </summary>
    public void OnclickHero()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemHero")) as GameObject;
        SystemHero _sys = go.GetComponent<SystemHero>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    public void OnclickWeapon()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemWeapon")) as GameObject;
        SystemWeapon _sys = go.GetComponent<SystemWeapon>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }
    public void OnclickQuest()
    {
        AudioController.Instance.SoundBtnAll();
        GameObject go = Instantiate(Resources.Load("UIMain/systemQuest")) as GameObject;
        SystemQuest _sys = go.GetComponent<SystemQuest>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    public void OnclickUnit()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemUnit")) as GameObject;
        SystemUnit _sys = go.GetComponent<SystemUnit>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    public void OnclickTower()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemTower")) as GameObject;
        SystemTower _sys = go.GetComponent<SystemTower>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    /// <summary>
    /// Only hides the button; nothing in this class shows it again apart from
    /// WaitForRewardedAdReady.
    /// </summary>
    public void HideGift()
    {
        btnGift.SetActive(false);
    }

    public void OnclickGift()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemWatchAds")) as GameObject;
        SystemWatchAds _sys = go.GetComponent<SystemWatchAds>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    public void OnclickAddShopGem()
    {
        AudioController.Instance.SoundBtnAll();
        ShowShop(0);
    }

    public void OnclickAddShopCoin()
    {
        AudioController.Instance.SoundBtnAll();
        ShowShop(1);
    }

    public void OnclickSetting()
    {
        AudioController.Instance.SoundBtnAll();
        SetChild(Instantiate(Resources.Load("UIMain/systemSetting")) as GameObject);
    }
    /// <summary>
    /// Leaves this menu by loading the SelectMap scene.
    /// </summary>
    public void OnclickStart()
    {
        AudioController.Instance.SoundBtnAll();
        SceneManager.LoadScene("SelectMap");
    }

    public void OnclickEvent()
    {
        AudioController.Instance.SoundBtnAll();
        ShowDailyReward();
    }

    public void OnclickMaster()
    {
        GameObject go = Instantiate(Resources.Load("UIMain/systemMaster")) as GameObject;
        SystemMaster _sys = go.GetComponent<SystemMaster>();
        _sys.pointParent = pointMid2;
        _sys._main = this;
        SetChild(go);
    }

    /// <summary>
    /// The dot shows if any system or daily quest has progress at or above its maximum and
    /// starQuest below 1, meaning its reward has not been received. Quest lists and maximum arrays
    /// are matched by index.
    /// </summary>
    public void SetPointRed()
    {
        bool isShowRed = false;
        //CheckSys
        for (int i = 0; i < DataController.ListSystemQuest.Count; i++)
        {
            if (DataController.ListSystemQuest[i].progress >= GameManager.maxProgressSystemMission[i] &&
             DataController.ListSystemQuest[i].starQuest < 1)
            {
                isShowRed = true;
                break;
            }
        }
        //CheckDaily
        for (int i = 0; i < DataController.ListQuestDaily.Count; i++)
        {
            if (DataController.ListQuestDaily[i].progress >= GameManager.maxProgressDailyission[i] &&
             DataController.ListQuestDaily[i].starQuest < 1)
            {
                isShowRed = true;
                break;
            }
        }

        if (isShowRed)
        {
            pointRed.SetActive(true);
        }
        else
        {
            pointRed.SetActive(false);
        }
    }
    public void OnclickPack(int idPack)
    {
        AudioController.Instance.SoundBtnAll();
        GameObject go = Instantiate(Resources.Load("UIMain/systemPack")) as GameObject;
        SystemPack _sys = go.GetComponent<SystemPack>();
        _sys.idPack = idPack;
        _sys._main = this;
        SetChild(go);
    }
    //Rate Us
    public void OnclickRate()
    {
        // key_rate is set to 1 before the store opens.
        GameManager.key_rate = 1;
        RateManager.OpenStore();
    }
    public void OnClickGiftcode()
    {
        // The browser page opens a second later, unless the app link has taken the player out of
        // the game by then (OnApplicationPause cancels it).
        //Give open the page in the app with the URL you've set up in the site
        Application.OpenURL("fb://page/YOUR_PAGE_ID");
        // if we still haven't left the app after a second, open the url in the browser
        Invoke("OpenPageInBrowser", 1.0f);
    }
    /// <summary>
    /// Called by name through Invoke, so renaming it means updating the strings in OnClickGiftcode
    /// and OnApplicationPause.
    /// </summary>
    void OpenPageInBrowser()
    {
        Application.OpenURL("https://www.facebook.com/YOUR_PAGE_ID/");
    }
    /// <summary>
    /// Any pause cancels the pending call, including one not caused by the app link.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
            CancelInvoke("OpenPageInBrowser");
    }

    /// <summary>
    /// The child is appended as the last sibling of pointMid, so it draws above earlier screens.
    /// Local position and scale are reset because SetParent keeps world values. The child needs a
    /// RectTransform for the anchoredPosition reset.
    /// </summary>
    public void SetChild(GameObject child)
    {
        Transform t = child.transform;
        t.SetParent(pointMid);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    /// <summary>
    /// Same as SetChild but under pointMid2, the parent shop screens use.
    /// </summary>
    public void SetChildShop(GameObject child)
    {
        Transform t = child.transform;
        t.SetParent(pointMid2);
        t.localPosition = Vector3.zero;
        t.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }

    //DailyReward
    private void RefreshNewDay()
    {
        // On a new day, the first entry still at 0 becomes 1, so each new day unlocks one more
        // reward; for example {1, 0, 0} becomes {1, 1, 0}. The popup then opens only after the
        // tutorial, only while countDailyReward is 0, and only if at least one entry is 1.
        System.DateTime now = System.DateTime.Now;
        if (now.DayOfYear != GameManager._saveDay)
        {
            //RefreshGift
            for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
            {
                if (GameManager.BonusDailyRewards[i] == 0)
                {
                    GameManager.BonusDailyRewards[i] = 1; break;
                }
            }
            GameManager._saveDay = now.DayOfYear;
        }

        if (GameManager.countDailyReward == 0)
        {
            if (GameManager.Tutorial > 5)
            {
                if (checkDailyReward() > 0)
                {
                    ShowDailyReward();
                    GameManager.countDailyReward = 1;
                }
            }
        }
    }
    private void ShowDailyReward()
    {
        SetChild(Instantiate(Resources.Load("UIMain/dailyReward")) as GameObject);
    }

    /// <summary>
    /// Counts only entries equal to 1; entries holding any other value are ignored.
    /// </summary>
    int checkDailyReward()
    {
        int count = 0;
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 1)
            {
                count++;
            }
        }
        return count;
    }

}

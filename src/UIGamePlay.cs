/*
 * Runs the in-game HUD for one stage. Awake resets the shared GameManager battle state, shows the
 * stage label and fades out the start panel. Start builds the background, towers and item counts,
 * then either runs a scripted tutorial or, with a 50% chance, sends a support plane after 25
 * seconds. Hit and coin events come in through EventManager listeners and become floating damage
 * numbers and a tweened coin counter. Win, Lose and LoseHouse all go through FinishStage, which
 * sets GameManager.isStop so only the first outcome is handled, enlarges the camera size at half
 * time scale and opens the result panel two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Com.LuisPedroFonseca.ProCamera2D;

public class UIGamePlay : MonoBehaviour
{

    public GameObject textBloodEnemies;
    public GameObject textBloodEnemiesCrit;
    public GameObject textBlood;
    /// <summary>
    /// The latest tutorial overlay. Each ShowTutorial call replaces it, and the click listener
    /// reads this field when clicked, not when it was added.
    /// </summary>
    GameObject tu;

    public Image IconHero;
    public Image StartPanel;

    public Text[] textItemSupport;
    public Text textStage;
    public Text textCoin;
    public Text textGem;

    public Transform pointCanvasText;
    public Transform pointMid;
    public Transform pointBg;
    public Transform btnAtk;
    public Transform btnGun;
    public Transform btnSkill1;
    public Transform pointAtkSkill;
    public Transform pointUnit;
    public Transform[] btnUnit;
    public Sprite[] spriteIconHero;


    public PlayerController _PlayerCon;
    public MyHouse _MyHouse;
    public SpawnEnemy _SpawnEnemy;
    public ProCamera2D _cam;

    public GameObject Joytick;
    public GameObject UIGame;
    public GameObject Tower1;
    public GameObject Tower2;
    public GameObject Tower3;
    public GameObject btnPause;
    public GameObject planeSupport;

    //=========SKILL===========
    public GameObject UINormal;
    public GameObject UIMaster;

    public AudioSource AudioGamePlay;
    /// <summary>
    /// Copied from GameManager.stage in Awake; it picks the stage label, the background (stage % 5)
    /// and which towers show.
    /// </summary>
    int crrStage;
    SkillUIController _skillUI;
    /// <summary>
    /// The running coin-counter tween; SetTextDotween completes it before starting a new one so two
    /// counts never write the text at once.
    /// </summary>
    Tween _tween;

    /// <summary>
    /// Every listener added here is removed in OnDisable, so a disabled or destroyed HUD stops
    /// receiving these events.
    /// </summary>
    void OnEnable()
    {
        EventManager.RegisterListener("GetHit", OnGetHit);
        EventManager.RegisterListener("GetCoin", OnTriggerCoin);
        EventManager.RegisterListener("GetHitEnemy", OnGetHitEnemy);
    }

    void OnDisable()
    {
        EventManager.RemoveListener("GetHit", OnGetHit);
        EventManager.RemoveListener("GetCoin", OnTriggerCoin);
        EventManager.RemoveListener("GetHitEnemy", OnGetHitEnemy);
    }
    //================================================

    private Camera MainCamera;
    void Awake()
    {
        //=========MainCamera============
        MainCamera = Camera.main;

        //=========UINSTAGE============
        crrStage = GameManager.stage;
        _skillUI = GetComponent<SkillUIController>();
        // Stages below 75 are shown 1-based, so stage 0 reads "Stage 1". From 75 on, the
        // world-space label is 1-based too, so stage 75 reads as 1.
        if (crrStage < 75)
        {
            textStage.text = I2.Loc.ScriptLocalization.Get("UIText/SelectMap_Stage") + " " + (crrStage + 1);
        }
        else
        {
            textStage.text = I2.Loc.ScriptLocalization.Get("UIText/SelectMap_WorldSpace") + " " + (crrStage - 74);
        }
        //=========================
        AdsVideoController._UIGamePlay = this;
        // These GameManager members are static and outlive the scene, so allies, enemies, the stop
        // flag and per-unit battle counts are cleared before anything spawns.
        GameManager.Allies.Clear();
        GameManager.AllEnemies.Clear();
        GameManager.isStop = false;
        GameManager.isMSGamePlay = true;
        for (int i = 0; i < GameManager.numberUnitBattle.Length; i++)
        {
            GameManager.numberUnitBattle[i] = 0;
        }
        // Seeds numberCoin with the current total, so the first coin tween starts from the value
        // that is already shown.
        SetValue();
        checkSound();
        AudioGamePlay.Play();

        // The warning overlay is sized to the screen ratio before anything can show it.
        SetWidthHeightWarningRed();
        // Fades the start panel to transparent white over 0.5 s; CompleteStart then destroys it.
        StartPanel.DOColor(new Color(1f, 1f, 1f, 0f), .5f).SetEase(Ease.Linear).OnComplete(CompleteStart);
    }

    void SetTextGemCoin()
    {
        textCoin.text = GameManager.totalCoin.ToString();
        textGem.text = GameManager.totalGem.ToString();
    }

    void CompleteStart()
    {
        Destroy(StartPanel.gameObject);
    }
    //================== SETTUP SOUND ================
    public void checkSound()
    {
        // A key_sound of 0 mutes the music and any other value unmutes it; Update calls this every
        // frame, so a setting changed mid-stage applies at once.
        if (GameManager.key_sound == 0)
        {
            AudioGamePlay.mute = true;
            return;
        }
        AudioGamePlay.mute = false;
    }

    void OnTriggerCoin(EventParam param)
    {
        RunText();
    }

    void RunText()
    {
        // Counts from numberCoin (the last settled total) up to the current total, and OnComplete
        // stores the new total. For example, 100 shown and a coin raising it to 120 counts 100→120
        // over 0.25 s, then numberCoin becomes 120.
        SetTextDotween(textCoin, numberCoin, GameManager.totalCoin);
    }

    /// <summary>
    /// Stars for the win screen: 1, plus 1 if the player HP check passes and 1 if the house HP
    /// check passes, so 1 to 3.
    /// </summary>
    int star;
    void SetTextDotween(Text text, int start, int end)
    {
        if (_tween != null)
        {
            // Complete jumps the old tween to its end and runs its SetValue. The start value for
            // the new tween was read by the caller before this, so it still holds the earlier
            // total.
            _tween.Complete();
        }
        _tween = DOTween.To(x => text.text = ((int)x).ToString(), start, end, .25f).SetEase(Ease.Linear).OnComplete(SetValue);
    }
    int numberCoin;
    void SetValue()
    {
        numberCoin = GameManager.totalCoin;
    }

    void OnGetHit(EventParam param)
    {
        // data holds the hit Transform. data2 and data3 are parsed from their string forms, so
        // they must format as a boolean and an integer or Parse throws.
        Transform pos = param.data as Transform;
        bool isCrit = bool.Parse(param.data2.ToString());
        int value = int.Parse(param.data3.ToString());
        if (isCrit)
        {
            InstanceText(pos, textBloodEnemiesCrit, value);
        }
        else
        {
            InstanceText(pos, textBloodEnemies, value);
        }
    }
    void OnGetHitEnemy(EventParam param)
    {
        Transform pos = param.data as Transform;
        // Only data3 is used here; the crit flag is not read for hits on this side.
        InstanceText(pos, textBlood, int.Parse(param.data3.ToString()));
    }

    void Start()
    {
        SetIconHero();
        SetTextItemSupport();
        InstanceBg();
        LoadResourceHouse();
        SetTextGemCoin();

        // Tutorial 0 is the first-play run. It hides pause, highlights the attack button and
        // spawns one enemy 2 units right of the player.
        if (GameManager.Tutorial == 0)
        {
            //=========TUTORIAL==============
            btnPause.SetActive(false);
            ShowTutorial(btnAtk);
            _SpawnEnemy.SinhPlus(0, _PlayerCon.transform.position + new Vector3(2, 0, 0));
        }
        else if (GameManager.Tutorial == 6 && crrStage == 2)
        {
            // On stage index 2 at tutorial step 6, unit type 2 is forced into battle slot 1. The
            // first other slot holding type 2 is cleared to -1 so it is not listed twice, its
            // level is raised to at least 1, and every card icon is refreshed.
            GameManager.TutorialNoSave = 0;
            for (int i = 0; i < GameManager.unitBattle.Length; i++)
            {
                if (GameManager.unitBattle[i] == 2)
                {
                    GameManager.unitBattle[i] = -1;
                    break;
                }
            }
            if (GameManager.levelUnit[2] == 0)
            {
                GameManager.levelUnit[2] = 1;
            }
            GameManager.unitBattle[1] = 2;
            _SpawnEnemy.SinhPlus(3, new Vector3(3, -1.8f, 0));
            ShowTutorial(btnUnit[1]);
            for (int i = 0; i < btnUnit.Length; i++)
            {
                btnUnit[i].GetComponent<SetUnitBattle>().SetIconUnit();
            }
        }
        else if (GameManager.Tutorial > 6)
        {
            // A float in [0, 100), so values below 50 give about an even chance of a support
            // plane.
            float rand = Random.Range(0f, 100f);
            Debug.Log(rand);
            if (rand < 50)
            {
                StartCoroutine(SpawnPlaneSupport());
            }
        }
    }

    IEnumerator SpawnPlaneSupport()
    {
        // Uses scaled time, so pausing or halving timeScale delays the plane.
        yield return new WaitForSeconds(25f);
        Instantiate(planeSupport, new Vector3(-10f, -0.5f, 0), Quaternion.identity).GetComponent<PlaneSupport>()._UIGamePlay = this;
    }


    void Update()
    {
        checkSound();
    }
    //===================================TUTORIAL================================
    void ShowTutorial(Transform btn)
    {
        // The button is reparented into the overlay at sibling index 1, so it draws above the
        // overlay's first child and stays clickable. The AfterTutorial methods move it back and
        // strip its runtime listeners.
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.GetComponent<TutorialController>().UIGamePlayTut(this);
        Transform trans = tu.transform;
        trans.SetParent(pointMid);
        trans.localScale = Vector3.one;
        trans.position = btn.position;
        btn.SetParent(tu.transform);
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;
        btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
    }
    //=============================================================================
    private void InstanceBg()
    {
        string[] bgNames =
        {
            "bgStone","bgLight","bgStreet","bgFire","bgMushroom"
        };
        // Backgrounds cycle every five stages; stage 7 gives bgStreet.
        GameObject go = Instantiate(Resources.Load("UIGamePlay/" + bgNames[crrStage % 5])) as GameObject;
        go.transform.SetParent(pointBg);
        go.transform.localScale = Vector3.one;
        go.transform.localPosition = Vector3.zero;
    }
    void LoadResourceHouse()
    {
        // Reaching stage index 5 writes level 1 into GameManager.levelTower[1] if it was 0. Tower3
        // shows from stage 5 on, whatever its level.
        if (crrStage == 5 && GameManager.levelTower[1] == 0)
        {
            GameManager.levelTower[1] = 1;
        }
        if (GameManager.levelTower[1] >= 1)
        {
            Tower1.SetActive(true);
        }
        if (GameManager.levelTower[2] >= 1)
        {
            Tower2.SetActive(true);
        }
        if (crrStage >= 5)
        {
            Tower3.SetActive(true);
        }
    }

    void SetTextItemSupport()
    {
        for (int i = 0; i < textItemSupport.Length; i++)
        {
            // Entry i pairs with itemSupport[i], so itemSupport must be at least as long as
            // textItemSupport.
            textItemSupport[i].text = "x" + GameManager.itemSupport[i];
        }
    }

    public void OnclickItemSupport(int idSupport)
    {
        AudioController.Instance.SoundBtnAll();
        // An item is spent only when at least one is owned. Id 0 heals and reports mission 16; id
        // 1 restores mana and reports mission 17.
        if (GameManager.itemSupport[idSupport] >= 1)
        {
            GameManager.itemSupport[idSupport]--;
            switch (idSupport)
            {
                case 0:
                    BuffHp();
                    EventManager.TriggerEvent("MissionSystem", 16, 1);
                    break;
                case 1:
                    BuffMana();
                    EventManager.TriggerEvent("MissionSystem", 17, 1);
                    break;
                default:
                    break;
            }
            SetTextItemSupport();
        }
    }
    //=============================================SPECIAL================================
    public void OnclickSpecial()
    {
        // isStop stays true during the summon, which also makes Win, Lose and LoseHouse do nothing
        // while it is set.
        GameManager.isStop = true;
        ShowEffSummon();
        UINormal.SetActive(false);
        UIMaster.SetActive(true);
        _skillUI.CooldownSummonMaster();
    }

    public void AfterBecomeMaster()
    {
        GameObject eff = Instantiate(Resources.Load("UIGamePlay/EffEndSummonMaster")) as GameObject;
        eff.transform.SetParent(_PlayerCon.transform);
        eff.transform.localPosition = Vector3.zero;
        UINormal.SetActive(true);
        UIMaster.SetActive(false);
    }

    /// <summary>
    /// The effect gets a reference back to this HUD; EndEffectSummon then passes control to the
    /// player controller's BecomeMaster.
    /// </summary>
    void ShowEffSummon()
    {
        GameObject summon = Instantiate(Resources.Load("UIGamePlay/bgSummonMaster")) as GameObject;
        summon.GetComponent<EffectSummonMaster>()._UIGamePlay = this;
        SetChildEffSummon(summon);
    }

    public void EndEffectSummon()
    {
        _PlayerCon.BecomeMaster();
    }

    void BuffHp()
    {
        // A fixed heal amount, used by both the item button and the ad bonus.
        _PlayerCon.Buff(30000);
    }
    void BuffMana()
    {
        _PlayerCon.BuffMana();
    }
    //==============================
    public void ShakeCamera(int idPreset)
    {
        // idPreset indexes ShakePresets directly, so an out-of-range id throws.
        ProCamera2DShake.Instance.Shake(ProCamera2DShake.Instance.ShakePresets[idPreset]);
    }
    //=============================SETTUP ICON HERO========================
    void SetIconHero()
    {
        // idHero indexes spriteIconHero directly, so the array needs an entry for every hero id.
        IconHero.sprite = spriteIconHero[GameManager.idHero];
        IconHero.SetNativeSize();
    }

    //===========================CHECK WIN LOSE=========================================
    public void LoseHouse()
    {
        if (!GameManager.isStop)
        {
            // Unlike Lose, this points the camera's first target at the house and shows no
            // win/lose banner.
            _cam.CameraTargets[0].TargetTransform = _MyHouse.transform;
            FinishStage();
            Invoke("ShowUILose", 2f);
        }
    }
    public void Lose()
    {
        if (!GameManager.isStop)
        {
            UIAfterWinLose(1);
            FinishStage();
            Invoke("ShowUILose", 2f);
        }
    }

    /// <summary>
    /// All three outcome paths end here.
    /// </summary>
    void FinishStage()
    {
        Joytick.SetActive(false);
        GameManager.isStop = true;
        ZoomCamera();
    }

    void ZoomCamera()
    {
        // runSize goes from 2 to 3 over 2 s. SetUpdate(true) runs it on unscaled time, so the 0.5
        // timeScale set next does not slow it. The callers' Invoke uses scaled time, so the result
        // panel appears about 4 real seconds later.
        _size = 2f;
        DOTween.To(() => runSize, x => runSize = x, 3f, 2f)
          .SetEase(Ease.Linear, 1f)
          .SetUpdate(true);
        Time.timeScale = .5f;
    }
    //get/set
    float _size;
    /// <summary>
    /// Lets DOTween drive the camera: every set writes the value straight into orthographicSize.
    /// </summary>
    public float runSize
    {
        get { return _size; }
        set
        {
            _size = value;
            MainCamera.orthographicSize = _size;
        }
    }
    //========================SHOW UI===========
    void ShowUILose()
    {
        SetChild(Instantiate(Resources.Load("UIGamePlay/systemLose")) as GameObject);
    }
    public void Win()
    {
        if (!GameManager.isStop)
        {
            star = 1;
            if (_PlayerCon.checkHp())
            {
                star++;
            }
            if (_MyHouse.checkHpHouse())
            {
                star++;
            }
            UIAfterWinLose(0);
            FinishStage();
            Invoke("ShowUIWIn", 2f);
        }
    }
    void ShowUIWIn()
    {
        // Restores normal speed after FinishStage halved it.
        Time.timeScale = 1f;
        GameObject go = Instantiate(Resources.Load("UIGamePlay/systemWin")) as GameObject;
        SystemWinController sy = go.GetComponent<SystemWinController>();
        sy.stars = star;
        sy.pointMid = pointMid;
        SetChild(go);
    }

    public void ShowUIAdsVideo()
    {
        // The game pauses while the ad popup is open; WatchVideoSuccess and ContinueFailAds both
        // set time back to 1.
        Time.timeScale = 0f;
        SetChild(Instantiate(Resources.Load("UIGamePlay/systemWatchAdsGamePlay")) as GameObject);
    }
    public void WatchVideoSuccess(int idBonus)
    {
        Time.timeScale = 1f;
        // Ids 0–4 set sword level id+1 (1–5), ids 5–9 set gun level id−4 (1–5), id 10 heals and
        // anything above 10 restores mana. For example, id 7 gives gun level 3.
        if (idBonus < 5)
        {
            _PlayerCon.changePlayerSDASword(idBonus + 1);
        }
        else if (idBonus < 10)
        {
            _PlayerCon.changePlayerSDAGun(idBonus - 4);
        }
        else if (idBonus == 10)
        {
            BuffHp();
        }
        else
        {
            BuffMana();
        }
    }
    public void ContinueFailAds()
    {
        Time.timeScale = 1f;
    }

    //======================================
    public void OnclickPause()
    {
        AudioController.Instance.SoundBtnAll();
        Time.timeScale = 0f;
        SetChild(Instantiate(Resources.Load("UIGamePlay/systemPause")) as GameObject);
    }

    //======================INSTANCE TEXT===================
    public void InstanceText(Transform pos, GameObject _prefabText, int value)
    {
        // Spawns a random 0.2 either side of the target and 1.4–1.8 above it. SetParent keeps this
        // world position by default.
        GameObject go = Instantiate(_prefabText, pos.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(1.4f, 1.8f), 0f), Quaternion.identity);
        go.transform.SetParent(pointCanvasText);
        go.GetComponent<TextBlood>().SetValue(value);
    }
    //======================CONTROLLER BUTTON=======================
    public void OnclickAttack()
    {
        _PlayerCon.OnclickAttack();
    }
    public void OnclickGun()
    {
        _PlayerCon.OnclickGun();
    }
    public void OnclickSkill1()
    {
        _PlayerCon.OnclickSkill1();
    }
    public void OnclickUnit(int id)
    {
        btnUnit[id].GetComponent<SetUnitBattle>().OnclickCard();
    }
    //===============TUTORIAL=============================
    public void AfterTutorialAttack()
    {
        // RemoveAllListeners clears only listeners added at runtime, like the tutorial hand click;
        // listeners set in the Inspector stay.
        btnAtk.SetParent(pointAtkSkill);
        btnAtk.GetComponent<Button>().onClick.RemoveAllListeners();
        ShowTutorial(btnGun);
    }
    public void AfterTutorialGun()
    {
        btnGun.SetParent(pointAtkSkill);
        btnGun.GetComponent<Button>().onClick.RemoveAllListeners();
        ShowTutorial(btnSkill1);
        StartCoroutine(InstanceEnemies());
    }

    /// <summary>
    /// After the gun tutorial, three enemies spawn 0.2 s apart, 4–5 units right of the player.
    /// </summary>
    IEnumerator InstanceEnemies()
    {
        for (int i = 0; i < 3; i++)
        {
            yield return new WaitForSeconds(0.2f);
            _SpawnEnemy.SinhPlus(0, _PlayerCon.transform.position + new Vector3(Random.Range(4f, 5f), 0, 0));
        }
    }

    public void AfterTutorialSkill1()
    {
        btnSkill1.SetParent(pointAtkSkill);
        btnSkill1.GetComponent<Button>().onClick.RemoveAllListeners();
        ShowTutorial(btnUnit[0]);
    }
    public void AfterTutorialUnit(int id)
    {
        // Puts the unit card back under pointUnit once its tutorial step ends.
        btnUnit[id].SetParent(pointUnit);
        btnUnit[id].GetComponent<Button>().onClick.RemoveAllListeners();
    }
    //==============================================
    public void SetChild(GameObject child)
    {
        Transform child_transfrom = child.transform;
        child_transfrom.SetParent(pointMid);
        child_transfrom.localPosition = Vector3.zero;
        child_transfrom.localScale = Vector3.one;
        // The popup must have a RectTransform, or GetComponent returns null and this line throws.
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
    /// <summary>
    /// Scales the effect by 100 and never touches a RectTransform, unlike SetChild.
    /// </summary>
    public void SetChildEffSummon(GameObject child)
    {
        Transform child_transfrom = child.transform;
        child_transfrom.SetParent(pointMid);
        child_transfrom.localPosition = Vector3.zero;
        child_transfrom.localScale = new Vector3(100, 100, 100);
        child.SetActive(true);
    }

    //===============SHOW WARNING RED==================
    public RectTransform WarningRed;
    /// <summary>
    /// 0 hides the overlay and any other value shows it.
    /// </summary>
    public void ShowHideWarningRed(int isShow)
    {
        if (isShow == 0)
        {
            WarningRed.gameObject.SetActive(false);
        }
        else
        {
            WarningRed.gameObject.SetActive(true);
        }
    }
    void SetWidthHeightWarningRed()
    {
        // The ratio is rounded to two decimals before the exact comparisons. 1024×768 gives 1.33
        // (1280×960), 2160×1080 gives 2 (1450×720), and 1920×1080 gives 1.78, which falls to the
        // default 1280×720.
        float aspectRatio = (float)System.Math.Round((float)Screen.width / Screen.height, 2);
        if (aspectRatio == 1.33f)
        {
            WarningRed.sizeDelta = new Vector2(1280, 960);
        }
        else if (aspectRatio == 1.5f)
        {
            WarningRed.sizeDelta = new Vector2(1280, 860);
        }
        else if (aspectRatio == 1.6f)
        {
            WarningRed.sizeDelta = new Vector2(1280, 800);
        }
        else if (aspectRatio == 2f)
        {
            WarningRed.sizeDelta = new Vector2(1450, 720);
        }
        else
        {
            WarningRed.sizeDelta = new Vector2(1280, 720);
        }
    }
    //============== SHOW UI AFTER WIN/LOSE=========
    public Image ImageWinLose;
    public Sprite[] SpriteWinLose;
    public RectTransform UpperRight;
    public RectTransform LowerRight;
    public RectTransform UpperLeft;
    public RectTransform LowerCenter;
    /// <summary>
    /// isWin 0 picks the win sprite and 1 the lose sprite. The four HUD groups slide to fixed
    /// anchored positions over 0.5 s on scaled time, and FinishStage halves timeScale just after
    /// this call.
    /// </summary>
    void UIAfterWinLose(int isWin)
    {
        ImageWinLose.gameObject.SetActive(true);
        ImageWinLose.sprite = SpriteWinLose[isWin];
        ImageWinLose.SetNativeSize();
        UpperRight.DOAnchorPosX(520, .5f, false).SetEase(Ease.Linear);
        LowerRight.DOAnchorPosX(520, .5f, false).SetEase(Ease.Linear);
        UpperLeft.DOAnchorPosX(-520, .5f, false).SetEase(Ease.Linear);
        LowerCenter.DOAnchorPosY(-150, .5f, false).SetEase(Ease.Linear);
    }
}

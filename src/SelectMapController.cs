/*
 * Runs the map screen. Chapter pages of 15 stages each slide sideways, a star total unlocks coin
 * milestones, a tutorial hand points at stage buttons, and stage, world and shop windows open
 * under pointMid. The shown chapter starts at key_stage/15, capped at 4. Star milestones advance
 * through GameManager.bonusStars, which indexes two parallel arrays. Update copies the coin and
 * gem totals to their texts every frame.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectMapController : MonoBehaviour {

    /// <summary>
    /// idMap is the page on screen and moves with next and back. crridMap is the uncapped chapter
    /// of key_stage.
    /// </summary>
    private int idMap;
    private int crridMap;
    /// <summary>
    /// Milestone i needs starsMaxBonus[i] stars and pays bonusCoin[i]. Seven entries make
    /// bonusStars 0–6 valid.
    /// </summary>
    private int[] starsMaxBonus = new int[] { 24, 36, 55, 75, 120, 175, 200};
    private int[] bonusCoin = new int[] { 5000, 7500, 10000, 12000, 18000, 25000, 40000};
    private int countStars;
    public GameObject btnNextMap,btnBackMap, effBonusStar;
    private GameObject tu;

    public RectTransform[] Map;

    public Transform pointMid,btnStage1, btnStage2;
    public Image bgMap;
    public Text textReward,textStars, textCoin,textGem;
    public Button btnReceiveBonus;
    public GameObject bonusToast;
    void Start()
    {
        // Resets timeScale so tweens and animations run at normal speed even if an earlier scene
        // changed it.
        Time.timeScale = 1;
        SetMapStart();
        SetStar();
        checkBtnNextBack();
        SetBonusStars();
        SettextRewardStars();

        //tutorial
        if (GameManager.Tutorial == 0)
        {
            TutorialStage1();
        }else if(GameManager.Tutorial == 5)
        {
            TutorialStage2();
        }
    }

    void TutorialStage1() {
        ShowTutorial(btnStage1);
    }
    void TutorialStage2()
    {
        ShowTutorial(btnStage2);
    }
    /// <summary>
    /// Moves the stage button under the tutorial prefab at sibling index 1 and forwards its clicks
    /// to OnclickHandTutorial.
    /// </summary>
    void ShowTutorial(Transform btn)
    {
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.GetComponent<TutorialController>().SelectMapTut(this);
        Transform tranTu = tu.transform;
        tranTu.SetParent(pointMid);
        tranTu.localScale = Vector3.one;
        tranTu.position = btn.position;
        btn.SetParent(tu.transform);
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;
        btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
    }

    public void OnclickStage(int idStage)
    {
        GameManager.stage = idStage;
        ShowInfoStage();
    }


    void SetMapStart()
    {
        // For example, key_stage 37 gives 37/15 = 2, the third chapter, and 80 gives 5, capped to
        // 4.
        idMap = GameManager.key_stage / 15;
        crridMap = GameManager.key_stage / 15;
        if (idMap >= 4)
            idMap = 4;
        // Pages up to idMap are placed: the current one at x 0 and earlier ones at x -1500, off
        // screen to the left.
        for (int i = 0; i < idMap + 1; i++)
        {
            if (i == idMap)
            {
                Map[i].anchoredPosition = Vector2.zero;
            }
            else if (i < idMap)
            {
                Map[i].anchoredPosition = new Vector2(-1500, 0);
            }else
            {
                Map[i].anchoredPosition = new Vector2(1500, 0);
            }
        }
        SetBackGround();
    }

    void SetBackGround()
    {
        bgMap.sprite = Resources.Load<Sprite>("BackGround/chap_" + idMap);
    }

    void SetStar()
    {
        for (int i = 0; i < GameManager.key_star.Length; i++)
        {
            // countStars is added to and never reset, so this runs only once, from Start.
            countStars += GameManager.key_star[i];
        }
        textStars.text = countStars + " / 225";
    }

    void checkBtnNextBack()
    {
        // Back is hidden on the first page, where next appears only once key_stage reaches 15. The
        // last page never shows next, and middle pages show it only below crridMap.
        if (idMap == 0)
        {
            btnBackMap.SetActive(false);
            
            if (GameManager.key_stage < 15)
            {
                btnNextMap.SetActive(false);
            }
            else
            {
                btnNextMap.SetActive(true);
            }
        }
        else if (idMap == 4)
        {
            btnBackMap.SetActive(true);
            btnNextMap.SetActive(false);
        }
        else
        {
            btnBackMap.SetActive(true);
            if (idMap < crridMap){
                btnNextMap.SetActive(true);
            }else
            {
                btnNextMap.SetActive(false);
            }
        }
    }

    public void OnclickBack()
    {
        AudioController.Instance.SoundBtnAll();
        SceneManager.LoadScene("Main");
    }

    public void OnclickbackMap()
    {
        AudioController.Instance.SoundBtnAll();
        // The current page slides right off screen while the previous one slides to the centre
        // over 0.5s. Back is hidden on page 0, so idMap stays at 0 or above.
        Map[idMap].DOAnchorPosX(1500f, 0.5f).SetEase(Ease.Linear);
        idMap--;
        Map[idMap].DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);
        SetBackGround();
        checkBtnNextBack();
    }

    public void OnclickNextMap()
    {
        AudioController.Instance.SoundBtnAll();
        // Mirrors OnclickbackMap. Next is hidden on page 4 and at crridMap, so idMap does not pass
        // either.
        Map[idMap].DOAnchorPosX(-1500f, 0.5f).SetEase(Ease.Linear);
        idMap++;
        Map[idMap].DOAnchorPosX(0, 0.5f).SetEase(Ease.Linear);
        SetBackGround();
        checkBtnNextBack();
    }

    public void ShowInfoStage()
    {
        GameObject Info = Instantiate(Resources.Load("UISelectMap/windowStage")) as GameObject;
        Info.GetComponent<WindowStage>().pointMid = pointMid;
        SetChild(Info);
    }

    public void OnclickWorldSpace()
    {
        AudioController.Instance.SoundBtnAll();
        GameObject windowWorld = Instantiate(Resources.Load("UISelectMap/WorldSpace")) as GameObject;
        windowWorld.GetComponent<WorldSpace>()._selectMap = this;
        SetChild(windowWorld);
    }

    public void OnclickReceiveBonus()
    {
        AudioController.Instance.SoundBtnAll();
        // Pays the current milestone, then advances it. With bonusStars 0 and 30 stars this pays
        // 5000, and the next milestone needs 36.
        GameManager.totalCoin += bonusCoin[GameManager.bonusStars];
        InstanceBonusToast(bonusCoin[GameManager.bonusStars]);
        GameManager.bonusStars++;
        SetBonusStars();
        SettextRewardStars();
    }
    void InstanceBonusToast(int _bonusCoin)
    {
        GameObject temp = Instantiate(bonusToast);
        temp.GetComponent<BonusToast>().SetText(_bonusCoin);
        SetChild(temp);
        temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 100);
    }
    void SetBonusStars()
    {
        // A bonusStars value above 6 means every milestone is claimed, so the button stays
        // disabled.
        if (GameManager.bonusStars <= 6)
        {
            if (checkStar(starsMaxBonus[GameManager.bonusStars]))
            {
                btnReceiveBonus.interactable = true;
                effBonusStar.SetActive(true);
            }
            else
            {
                btnReceiveBonus.interactable = false;
                effBonusStar.SetActive(false);
            }
        }
        else
        {
            btnReceiveBonus.interactable = false;
            effBonusStar.SetActive(false);
        }

    }
    void SettextRewardStars()
    {
        if (GameManager.bonusStars <= 6)
        {
            // The localized format string receives the stars needed and the coin reward as its
            // first and second arguments.
            textReward.text = string.Format(I2.Loc.ScriptLocalization.Get("UIText/SelectMap_BonusStars"), starsMaxBonus[GameManager.bonusStars], bonusCoin[GameManager.bonusStars]);
        }
        else
        {
            textReward.text = "";
        }
    }
    bool checkStar(int maxstar)
    {
        bool flag = false;
        if (countStars >= maxstar)
        {
            flag = true;
        }
        return flag;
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
    private void Update()
    {
        textCoin.text = GameManager.totalCoin.ToString();
        textGem.text = GameManager.totalGem.ToString();
    }
    void ShowShop(int idShop)
    {
        GameObject shop = Instantiate(Resources.Load("UIMain/systemShop")) as GameObject;
        SystemShop systemShop = shop.GetComponent<SystemShop>();
        systemShop.pointParent = pointMid;
        systemShop.idbtnShop = idShop;
        SetChild(shop);
    }

    public void SetChild(GameObject child)
    {
        // Parents the window to pointMid, centres it at unit scale, then activates it.
        Transform tranTemp = child.transform;
        tranTemp.SetParent(pointMid);
        tranTemp.localPosition = Vector3.zero;
        tranTemp.localScale = Vector3.one;
        child.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        child.SetActive(true);
    }
}

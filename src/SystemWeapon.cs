/*
 * Weapon screen for the current hero. It shows stats, unlocks and upgrades weapons for coins or
 * gems, and equips the selected one. Indexes 0–5 are swords and 6–11 are guns, while
 * GameManager.idGun stores guns as 0–5, so the code adds or subtracts 6 between the two. Choosing
 * a weapon stores idbtnWeapon, swaps the preview skeleton and refreshes the panel with
 * SetInfoWeapon. During tutorial step 2, the screen reparents its buttons into a tutorial overlay.
 * The close buttons slide the board away before destroying it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
public class SystemWeapon : MonoBehaviour
{
    private SkeletonDataAsset SDA;
    public SkeletonAnimation skeletonHero;
    public Image ImgPrice,clipStat;
    public Sprite[] spritePrice;
    public GameObject btnUpgrade, btnPick;
    public GameObject[] allbtn,LockWeapon;
    private GameObject tu;
    public Transform Select,pointParent,btnClose;
    public Text textAttack, textName, textLevel, textPrice, textUpgrade, textCoin, textGem;
    private int idbtnWeapon,idHr;
    public MainController _main;
    public UpgradeSuccess _upgradeSuccess;
    public RectTransform board;
    public GameObject[] btnOn, btnOFF, SwordAndGun;

    /// <summary>
    /// Attack at level 1 for each weapon index; each later level adds the matching IncreaseWeapon
    /// value.
    /// </summary>
    private int[] attackWeapon = new int[12] // power base
    {                    
        55,990,1980,3850,7480,11000, /*upgrade sword*/
        49,891,1782,3465,6732,8800, /*upgrade gun*/ 
    };    
    /// <summary>
    /// Displayed attack at level 10, also the denominator of the stat bar's fill.
    /// </summary>
    private int[] maxAttackWeapon = new int[12] // maximum power
    {
        1243,2376,3960,7810,12430,30800,
        1118,2138,3564,7029,11187,24640,
    };
    private int[] IncreaseWeapon = new int[12]
    {
        132,154,220,440,550,2200,
        119,138,198,396,495,1760,
    };
    /// <summary>
    /// Rows follow weapon index and columns follow the current level 0–10. OnclickUpgradeWeapon
    /// charges gems for columns 0 and 5–9 and coins for columns 1–4; column 10 is never read,
    /// because the upgrade stops at level 10.
    /// </summary>
    private int[][] price = new int[][]{
        new int[]{0, 3500, 5700, 10000, 14000, 36, 54, 78, 96, 110, 128}, 
        new int[]{220, 4100, 6800, 12000, 18000, 42, 66, 90, 110, 130, 150},
        new int[]{300, 7900, 16000, 24000, 36000, 84, 120, 160, 210, 250, 300},
        new int[]{500, 13000, 24000, 40000, 58000, 120, 210, 280, 360, 430, 500},
        new int[]{800, 15000, 26000, 50000, 70000, 180, 270, 360, 450, 540, 630},
        new int[]{1600, 19000, 32000, 58000, 85000, 180, 320, 430, 540, 640, 750},
        // price gun
        new int[]{0, 2900, 4800, 8400, 12000, 30, 45, 65, 80, 95, 115},
        new int[]{200, 4100, 6800, 11000, 16000, 42, 66, 90, 110, 130, 150},
        new int[]{280, 7900, 12000, 20000, 30000, 84, 120, 160, 210, 250, 300},
        new int[]{400, 13000, 20000, 36000, 52000, 120, 210, 280, 360, 430, 500},
        new int[]{750, 15000, 24000, 48000, 68000,180, 270, 360, 450, 540, 630},
        new int[]{1500, 18000, 30000, 54000, 80000,180, 320, 430, 540, 640, 750},
    };

    // Start is called before the first frame update
    void Start()
    {
        // The tutorial check waits for the board's slide-in to finish, so the tutorial hand points
        // at the button's final position.
        board.DOAnchorPosX(0, 0.25f).SetEase(Ease.Linear).OnComplete(ProgressTutorial);
        idbtnWeapon = GameManager.idSword;
        idHr = GameManager.idHero;
        SetTextHero();
        // Opens the sword tab, which selects the equipped sword; the SetInfoWeapon and SetBtnPick
        // calls after it repeat that refresh.
        OnclickBtnAll(0);
        SetInfoWeapon();
        SetBtnPick();
        // UpgradeSuccess places its effects under this screen's pointParent, so it is set here
        // before any upgrade can happen.
        _upgradeSuccess.pointParent = pointParent;
    }
    void SetTextHero()
    {
        textName.text = I2.Loc.ScriptLocalization.Get("HeroandUnit/Name_RoboFruit_" + idHr);
    }
    // Update is called once per frame
    void Update()
    {
        // The currency labels are refreshed every frame, so changes made by other screens show
        // without explicit calls.
        textCoin.text = GameManager.totalCoin.ToString();
        textGem.text = GameManager.totalGem.ToString();
    }
    void ProgressTutorial()
    {
        if(GameManager.Tutorial == 2)
        {   
            ShowTutorial(btnUpgrade.transform);
        }                
    }
    void ShowTutorial(Transform btn)
    {         
        // The tutorial object registers this screen so it can call AfterTutorialUpgrade after the
        // first step.
        tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
        tu.GetComponent<TutorialController>().SystemWeaponTut(this);
        Transform pa = tu.transform;
        pa.SetParent(pointParent);
        pa.localScale = Vector3.one;
        // The overlay is placed in world space at the button's position, so the button keeps its
        // on-screen position after reparenting.
        pa.position = btn.position;
        // change parent
        btn.SetParent(tu.transform);
        // The button becomes the overlay's second child, so it draws after the overlay's first
        // child.
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;       
        // The added listener tells the tutorial the button was pressed, alongside the button's
        // existing click handlers.
        btn.GetComponent<Button>().onClick.AddListener(() => {
            tu.GetComponent<TutorialController>().OnclickHandTutorial();
        });
    }
    public void AfterTutorialUpgrade()
    {
        ShowTutorial(btnClose);
    }
    public void OnclickCloseTut()
    {
        AudioController.Instance.SoundBtnAll();
        // Unlike OnclickClose, this path tells MainController to advance its tutorial before the
        // screen is destroyed.
        board.DOAnchorPosX(-2000, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObjectTut);
    }
    void DestroyObjectTut()
    {
        _main.ProgressTutorial();
        Destroy(gameObject);
    }
    void SetLockWeapon()
    {
        for (int i = 0; i < LockWeapon.Length; i++)
        {
            // A weapon is unlocked once its level is at least 1; level 0 shows its lock overlay.
            if(GameManager.levelWeapon[i] > 0)
            {
                LockWeapon[i].SetActive(false);
            }
            else
            {
                LockWeapon[i].SetActive(true);
            }            
        }
    }
    public void OnclickClose()
    {
        AudioController.Instance.SoundBtnAll();
        board.DOAnchorPosX(-2000, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
    public void OnclickBtnAll(int idbtn)
    {
        AudioController.Instance.SoundBtnAll();
        // There are exactly two tabs, sword (0) and gun (1), and only the chosen one's list and
        // highlight are shown.
        for (int i = 0; i < 2; i++)
        {            
            if (i == idbtn) // if press on active
            {
                SwordAndGun[i].SetActive(true);
                btnOn[i].SetActive(true);
                btnOFF[i].SetActive(false);
            }
            else
            {
                SwordAndGun[i].SetActive(false);
                btnOn[i].SetActive(false);
                btnOFF[i].SetActive(true);
            }
        }
        // default sword or gun
        if(idbtn == 0)
        {
            OnclickWeapon(GameManager.idSword);
        }
        else
        {
            // The equipped gun is stored as 0–5, so 6 is added to reach its weapon index.
            OnclickWeapon(GameManager.idGun + 6);
        }
    }
    public void OnclickWeapon(int idbtn)
    {
        AudioController.Instance.SoundBtnAll();
        idbtnWeapon = idbtn;        
        // display hero use weapon
        if (idbtn < 6)
        {
            SetSkeletonHeroSword(idbtnWeapon);
        }
        else
        {
            // Gun previews load skin numbers from the gun index minus 6, so gun 7 loads skin 2.
            SetSkeletonHeroGun(idbtnWeapon - 6);
        }               
        SetSelect();
        SetInfoWeapon();
    }
    void SetSelect()
    {        
        // The selection frame moves under the chosen weapon button and is centred on it.
        Select.SetParent(allbtn[idbtnWeapon].transform);
        Select.localScale = new Vector3(1, 1, 1);
        Select.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
    }
    public void OnclickUpgradeWeapon()
    {
        AudioController.Instance.SoundBtnAll();
        // Nothing happens at level 10 or above. Below that, the price comes from
        // price[index][currentLevel].
        if (GameManager.levelWeapon[idbtnWeapon] < 10)
        {
            // Level 0 is the unlock step; levels 5 to 9 are also paid in gems and count toward the
            // MissionDaily event.
            if(GameManager.levelWeapon[idbtnWeapon] == 0 || GameManager.levelWeapon[idbtnWeapon] >= 5)
            {
                if (GameManager.totalGem >= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]])
                {
                    GameManager.totalGem -= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]];
                    EventManager.TriggerEvent("MissionDaily", 3, price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]], null);
                    GameManager.levelWeapon[idbtnWeapon] += 1;
                    SetInfoWeapon();
                    // The success effect skips the unlock; for example, going from 1 to 2 shows
                    // +132 for sword 0, but going from 0 to 1 shows nothing.
                    if (GameManager.levelWeapon[idbtnWeapon] > 1)
                    {
                        _upgradeSuccess.InstanceEffSuccessOne(1, IncreaseWeapon[idbtnWeapon]);
                    }
                }
                else
                {
                    GameManager.ShowNotification(0, pointParent);
                }
            }
            else
            {
                // Levels 1 to 4 cost coins, for example 3500 for sword 0 at level 1, and fire no
                // mission event.
                if (GameManager.totalCoin >= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]])
                {
                    GameManager.totalCoin -= price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]];
                    GameManager.levelWeapon[idbtnWeapon] += 1;
                    SetInfoWeapon();
                    if (GameManager.levelWeapon[idbtnWeapon] > 1)
                    {
                        _upgradeSuccess.InstanceEffSuccessOne(1, IncreaseWeapon[idbtnWeapon]);
                    }
                }
                else
                {
                    GameManager.ShowNotification(1, pointParent);
                }
            }            
        }
    }    
    void SetInfoWeapon()
    {
        // Lock overlays and the Pick button are refreshed first, because an upgrade from level 0
        // unlocks the weapon.
        SetLockWeapon();
        SetBtnPick();
        // At level 10 or above, the panel shows the fixed maximum attack and a full bar, and the
        // upgrade button is hidden.
        if (GameManager.levelWeapon[idbtnWeapon] >= 10)// max level
        {
            textLevel.text = "Lv.10";
            textAttack.text = maxAttackWeapon[idbtnWeapon].ToString();
            clipStat.fillAmount = 1;
            btnUpgrade.SetActive(false);            
        }
        else
        {
            if(GameManager.levelWeapon[idbtnWeapon] == 0)
            {
                textLevel.text = "Lv.1";
                textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Unlock");
                // At level 0 the level term is zero, so this shows the base attack, for example 55
                // for sword 0.
                textAttack.text = (attackWeapon[idbtnWeapon] + GameManager.levelWeapon[idbtnWeapon] * (IncreaseWeapon[idbtnWeapon])).ToString();
                clipStat.fillAmount = (float)attackWeapon[idbtnWeapon] / maxAttackWeapon[idbtnWeapon];
                btnUpgrade.SetActive(true);
                textPrice.text = price[idbtnWeapon][0].ToString();
                // The unlock price is paid in gems, so the gem icon is shown.
                ImgPrice.sprite = spritePrice[1];
            }
            else
            {
                textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Upgrade");
                // text level
                textLevel.text = GameManager.levelWeapon[idbtnWeapon] == 10 ? "Lv." + GameManager.levelWeapon[idbtnWeapon] : "Lv." + GameManager.levelWeapon[idbtnWeapon] + " >> Lv." + (GameManager.levelWeapon[idbtnWeapon] + 1);
                // text attack number
                textAttack.text = (attackWeapon[idbtnWeapon] + (GameManager.levelWeapon[idbtnWeapon] - 1) * (IncreaseWeapon[idbtnWeapon])).ToString();
                // The bar is current attack over maximum; for sword 0 at level 3, attack is 55 + 2
                // × 132 = 319 and the fill is 319 / 1243 ≈ 0.26.
                clipStat.fillAmount = (float)(attackWeapon[idbtnWeapon] + (GameManager.levelWeapon[idbtnWeapon] - 1) * (IncreaseWeapon[idbtnWeapon])) / maxAttackWeapon[idbtnWeapon];

                btnUpgrade.SetActive(true);
                textPrice.text = price[idbtnWeapon][GameManager.levelWeapon[idbtnWeapon]].ToString();

                // The icon matches the currency OnclickUpgradeWeapon will charge: gems from level
                // 5 up, coins for levels 1 to 4.
                if (GameManager.levelWeapon[idbtnWeapon] >= 5)
                {
                    ImgPrice.sprite = spritePrice[1];
                }
                else
                {
                    ImgPrice.sprite = spritePrice[0];
                }
            }                 
        }
    }
    void SetBtnPick()
    {
        // Pick appears only for an unlocked weapon that is not already equipped in its sword or
        // gun slot.
        if(GameManager.levelWeapon[idbtnWeapon] >= 1)
        {
            if (idbtnWeapon < 6)
            {
                if(idbtnWeapon != GameManager.idSword)
                {
                    btnPick.SetActive(true);
                }
                else
                {
                    btnPick.SetActive(false);
                }
            }
            else
            {
                if (idbtnWeapon - 6 != GameManager.idGun)
                {
                    btnPick.SetActive(true);
                }
                else
                {
                    btnPick.SetActive(false);
                }
            }
        }
        else
        {
            btnPick.SetActive(false);
        }        
    }
    public void OnclickPick()
    {
        AudioController.Instance.SoundBtnAll();
        if (idbtnWeapon < 6)
        {
            // Equipping changes only the slot matching the weapon type, then hides Pick because
            // the weapon is now equipped.
            GameManager.idSword = idbtnWeapon;
        }
        else
        {
            GameManager.idGun = idbtnWeapon - 6;
        }
        SetBtnPick();
    }
    void SetSkeletonHeroSword(int idSkin)
    {
        // The asset path combines hero and skin; for example, hero 2 with sword 0 loads
        // SkeletonHero/Hero_2_1.
        SDA = (SkeletonDataAsset)Resources.Load("SkeletonHero/" + "Hero_" + idHr + "_" + (idSkin + 1));
        skeletonHero.skeletonDataAsset = SDA;
        skeletonHero.skeleton.SetToSetupPose();
        // The skeleton is reset after swapping the data asset so it rebuilds from that asset
        // before the looping stand animation is set.
        skeletonHero.Reset();
        skeletonHero.state.SetAnimation(0, "stand_sword", true);
    }
    void SetSkeletonHeroGun(int idSkin)
    {
        SDA = (SkeletonDataAsset)Resources.Load("SkeletonHero/" + "Hero_" + idHr + "_" + (idSkin + 1));
        skeletonHero.skeletonDataAsset = SDA;
        skeletonHero.skeleton.SetToSetupPose();
        skeletonHero.Reset();
        skeletonHero.state.SetAnimation(0, "stand_gun", true);
    }

    public void OnclickAddShopGem()
    {
        _main.OnclickAddShopGem();
    }
    public void OnclickAddShopCoin()
    {
        _main.OnclickAddShopCoin();
    }
}

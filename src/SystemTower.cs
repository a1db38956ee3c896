/*
 * Runs an upgrade panel for the player's towers, with one selectable button per tower. The panel
 * shows the selected tower's level, a single stat as text and as a fill bar, and the price of the
 * next step. Data flows from the static GameManager.levelTower array through hard-coded tables:
 * price is indexed by tower and current level, and a stat is a base value plus a cumulative
 * increase read at level minus one. OnclickUgrade takes gems for the unlock and for levels 5 to 9,
 * and coins for levels 1 to 4. It then raises the level and redraws. During tutorial step 4 the
 * panel places a tutorial hand first on the upgrade button and then on the close button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SystemTower : MonoBehaviour
{
	//int level
	int[][] price = { new int[] { 0, 6050, 9900, 16500, 22000, 65, 100, 135, 170, 205 }, new int[] { 100, 3000, 6600, 12000, 17500, 50, 80, 140, 180, 270 }, new int[] { 400, 3300, 5500, 11000, 15000, 50, 70, 120, 150, 230 } };
	/// <summary>
	/// Base stat of each tower at level 0 and level 1, before any increase is added.
	/// </summary>
	int[] infoTower = { 2200, 346, 550 }; // 0 health 1 damage
	/// <summary>
	/// Stat shown once a tower reaches level 10. It is also the denominator of the fill bar.
	/// </summary>
	int[] maxInfoTower = { 22000, 10290, 12335 };

	//Tower Increase
	int[][] IncreaseTower = { new int[] { 0, 2200, 4400, 6600, 8800, 11000, 13200, 15400, 17600, 19800 }, new int[] { 0, 220, 543, 1012, 1693, 2628, 3869, 5470, 7480, 9944 }, new int[] { 0, 261, 653, 1232, 2054, 3175, 4653, 6542, 8901, 11785 } };


	SkeletonDataAsset SDA;
	public SkeletonAnimation skeletonTower;
	public Image ImgPrice;
	public Image ImgStat; //stat
	public Image clipStat;

	public Sprite[] spritePrice; //0 coin 1 gem
	public Sprite[] spriteStat; //0 Health 1 Damage
	public GameObject btnUpgrade;
	public GameObject[] allbtn; //0 Tower1 all 1 Tower2 all
	public GameObject[] LockTower; // 0 Tower 1, 1 is Tower 2
	GameObject tu;
	public Transform Select;
	public Transform pointParent;
	public Transform btnClose;

	public Text textinfoCurrent;
	public Text textNameTower;
	public Text textLevel;
	public Text textPrice;
	public Text textUpgrade;
	public Text textCoin;
	public Text textGem;
	public Text textTitleStat;

	public RectTransform board;
	public UpgradeSuccess _upgradeSuccess;

	int idTower; // 0 is tower 1 and 1 is tower 2
	public MainController _main;
	void Start()
	{
		// ProgressTutorial waits for the slide-in to finish, so the hand is placed against the
		// button's final on-screen position.
		board.DOAnchorPosX(0f, 0.5f).SetEase(Ease.Linear).OnComplete(ProgressTutorial);
		OnclickBtnTower(0);
		_upgradeSuccess.pointParent = pointParent;
	}
	void ProgressTutorial()
	{
		if (GameManager.Tutorial == 4)
		{
			ShowTutorial(btnUpgrade.transform);
		}
	}
	/// <summary>
	/// Instantiates the Tutorial prefab under pointParent at the button's position, then moves the
	/// button into it at sibling index 1 so it sits inside the overlay. The added listener tells
	/// the tutorial controller when the button is pressed, while the button's own click handlers
	/// still run.
	/// </summary>
	void ShowTutorial(Transform btn)
	{
		tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
		tu.GetComponent<TutorialController>().SystemTowerTut(this);
		Transform t = tu.transform;
		t.SetParent(pointParent);
		t.localScale = Vector3.one;
		t.position = btn.position;
		btn.SetParent(tu.transform);
		btn.SetSiblingIndex(1);
		btn.localScale = Vector3.one;
		btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
	}
	/// <summary>
	/// Moves the tutorial on to the close button after the upgrade step; OnclickCloseTut is the
	/// close handler that then reports progress to MainController.
	/// </summary>
	public void AfterTutorialUpgrade()
	{
		ShowTutorial(btnClose);
	}
	public void OnclickCloseTut()
	{
		AudioController.Instance.SoundBtnAll();
		board.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObjectTut);
	}
	void DestroyObjectTut()
	{
		// The tutorial is advanced before this panel is destroyed.
		_main.ProgressTutorial();
		Destroy(gameObject);
	}
	public void OnclickClose()
	{
		AudioController.Instance.SoundBtnAll();
		board.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	void DestroyObject()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Index 0 shows the health icon and title, and any other index shows damage. The refresh calls
	/// after it all read idTower, so it must be set first.
	/// </summary>
	public void OnclickBtnTower(int idbtn)
	{
		AudioController.Instance.SoundBtnAll();
		idTower = idbtn;
		if (idbtn == 0)
		{
			ImgStat.sprite = spriteStat[0];
			textTitleStat.text = I2.Loc.ScriptLocalization.Get("Attribute_Health");
		}
		else
		{
			ImgStat.sprite = spriteStat[1];
			textTitleStat.text = I2.Loc.ScriptLocalization.Get("Attribute_Damage");
		}
		ImgStat.SetNativeSize();
		SetTextTower();
		SetSkeletonTower();
		SetSelect();
		SetInfoTower();
	}

	void SetTextTower()
	{
		textNameTower.text = I2.Loc.ScriptLocalization.Get("HeroandUnit/" + "Name_Tower_" + idTower);
	}
	void Update()
	{
		textCoin.text = GameManager.totalCoin.ToString();
		textGem.text = GameManager.totalGem.ToString();
	}
	void SetSelect()
	{
		// Moves the single highlight object into the chosen tower's button, enlarges it to 1.1 and
		// centres it there.
		Select.SetParent(allbtn[idTower].transform);
		Select.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		Select.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
	}
	//--------------------------------------UPGRADE---------------------------------//
	public void OnclickUgrade()
	{
		AudioController.Instance.SoundBtnAll();
		if (GameManager.levelTower[idTower] < 10)
		{
			// Level 0 (the unlock) and levels 5 to 9 are paid in gems and reported to the daily
			// mission event. Levels 1 to 4 are paid in coins, with no report. The price is
			// price[idTower][level], so tower 1 at level 2 costs 6600 coins and tower 0 at level 6
			// costs 100 gems. A tower at level 10 is ignored.
			if (GameManager.levelTower[idTower] == 0 || GameManager.levelTower[idTower] >= 5)
			{
				if (GameManager.totalGem >= price[idTower][GameManager.levelTower[idTower]])
				{
					GameManager.totalGem -= price[idTower][GameManager.levelTower[idTower]];
					//Mission daily
					EventManager.TriggerEvent("MissionDaily", 3, price[idTower][GameManager.levelTower[idTower]]);
					GameManager.levelTower[idTower] += 1;
					SetInfoTower();
					// The success effect is skipped for the unlock from 0 to 1, since EffSuccess
					// reads the increase at level minus two.
					if (GameManager.levelTower[idTower] > 1)
					{
						EffSuccess();
					}
				}
				else
				{
					GameManager.ShowNotification(0, pointParent);
				}
			}
			else
			{
				if (GameManager.totalCoin >= price[idTower][GameManager.levelTower[idTower]])
				{
					GameManager.totalCoin -= price[idTower][GameManager.levelTower[idTower]];
					GameManager.levelTower[idTower] += 1;
					SetInfoTower();
					if (GameManager.levelTower[idTower] > 1)
					{
						EffSuccess();
					}
				}
				else
				{
					GameManager.ShowNotification(1, pointParent);
				}
			}
		}
	}
	void SetLockTower()
	{
		// LockTower[i] belongs to tower i + 1, so tower 0 has no lock overlay. Each overlay hides
		// as soon as that tower's level is above zero.
		for (int i = 0; i < LockTower.Length; i++)
		{
			if (GameManager.levelTower[i + 1] > 0)
			{
				LockTower[i].SetActive(false);
			}
			else
			{
				LockTower[i].SetActive(true);
			}
		}
	}
	void SetInfoTower()
	{
		SetLockTower();
		// Level 10 shows the max stat with a full bar and hides the upgrade button. Level 0 shows
		// the base stat, the unlock label and the gem icon.
		if (GameManager.levelTower[idTower] >= 10)//MAX
		{
			textLevel.text = "Lv.10";
			textinfoCurrent.text = maxInfoTower[idTower].ToString();
			clipStat.fillAmount = 1;
			btnUpgrade.SetActive(false);
		}
		else
		{
			if (GameManager.levelTower[idTower] == 0)
			{
				textLevel.text = "Lv.1";
				textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Unlock");
				textinfoCurrent.text = infoTower[idTower].ToString();
				clipStat.fillAmount = (float)infoTower[idTower] / maxInfoTower[idTower];
				btnUpgrade.SetActive(true);
				textPrice.text = price[idTower][0].ToString();
				ImgPrice.sprite = spritePrice[1];
			}
			else
			{
				textLevel.text = GameManager.levelTower[idTower] == 10 ? "Lv." + GameManager.levelTower[idTower] : "Lv." + GameManager.levelTower[idTower] + " >> " + "Lv." + (GameManager.levelTower[idTower] + 1);
				textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Upgrade");
				// The current stat is the base plus IncreaseTower at level minus one. For example,
				// tower 0 at level 3 shows 2200 + 4400 = 6600, and its bar fills to 6600 / 22000 =
				// 0.3.
				textinfoCurrent.text = (infoTower[idTower] + IncreaseTower[idTower][GameManager.levelTower[idTower] - 1]).ToString();
				clipStat.fillAmount = (float)(infoTower[idTower] + IncreaseTower[idTower][GameManager.levelTower[idTower] - 1]) / maxInfoTower[idTower];
				btnUpgrade.SetActive(true);
				textPrice.text = price[idTower][GameManager.levelTower[idTower]].ToString();
				// The price icon follows the same currency rule as OnclickUgrade: gems from level
				// 5 upward, coins below.
				if (GameManager.levelTower[idTower] >= 5)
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
	public void OnclickAddShopGem()
	{
		_main.OnclickAddShopGem();
	}
	public void OnclickAddShopCoin()
	{
		_main.OnclickAddShopCoin();
	}
	void SetSkeletonTower()
	{
		// Loads the tower's Spine skeleton data from Resources by its index. The asset is assigned
		// before Reset, and the looping "stand" animation is then set on track 0.
		SDA = Resources.Load("SkeletonTower/" + idTower) as SkeletonDataAsset;
		skeletonTower.skeletonDataAsset = SDA;
		skeletonTower.skeleton.SetToSetupPose();
		skeletonTower.Reset();
		skeletonTower.state.SetAnimation(0, "stand", true);
	}
	/// <summary>
	/// Passes the stat gain of the level just reached, as the difference of two consecutive
	/// cumulative increases. For example, tower 0 reaching level 3 gains 4400 - 2200 = 2200. The
	/// first argument is 0 for tower 0 and 1 for every other tower, matching the health or damage
	/// choice in OnclickBtnTower.
	/// </summary>
	void EffSuccess()
	{
		if (idTower == 0)
		{
			_upgradeSuccess.InstanceEffSuccessOne(0, IncreaseTower[idTower][GameManager.levelTower[idTower] - 1] - IncreaseTower[idTower][GameManager.levelTower[idTower] - 2]);
		}
		else
		{
			_upgradeSuccess.InstanceEffSuccessOne(1, IncreaseTower[idTower][GameManager.levelTower[idTower] - 1] - IncreaseTower[idTower][GameManager.levelTower[idTower] - 2]);
		}
	}
}

/*
 * Runs an upgrade panel for seven units, each with three stats shown as numbers and as fill bars
 * against fixed maxima. It uses the same flow as the tower panel: OnclickbtnUnit selects a unit
 * and redraws it from the static GameManager.levelUnit array. OnclickUgrade pays in gems for the
 * unlock and for levels 5 to 9, or in coins for levels 1 to 4, and then raises the level. After
 * each successful upgrade, CheckMaxUnit may count a milestone in GameManager.numberMaxUnit. During
 * tutorial step 3 a tutorial hand is placed first on the upgrade button and then on the close
 * button.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SystemUnit : MonoBehaviour
{
	/// <summary>
	/// Upgrade price by unit and current level. Index 0 is the gem unlock, 1 to 4 are coin prices
	/// and 5 to 9 are gem prices.
	/// </summary>
	int[][] price = { new int[] { 10, 3850, 6800, 11500, 17000, 45, 65, 90, 100, 135 }, new int[] { 20, 4400, 7150, 11000, 18000, 50, 75, 100, 125, 150 }, new int[] { 20, 4950, 7700, 11000, 16500, 50, 80, 100, 135, 160 }, new int[] { 100, 5500, 9350, 16500, 22000, 65, 95, 130, 160, 195 }, new int[] { 250, 6050, 9900, 16500, 22000, 65, 100, 135, 170, 205 }, new int[] { 500, 11000, 16500, 33000, 49500, 140, 200, 250, 350, 400 }, new int[] { 2500, 16500, 22000, 44000, 66000, 150, 250, 350, 450, 550 } };
	/// <summary>
	/// Base value of each unit's three stats at levels 0 and 1.
	/// </summary>
	int[][] infoUnit = { new int[] { 990, 88, 132 }, new int[] { 473, 207, 51 }, new int[] { 387, 118, 41 }, new int[] { 440, 449, 55 }, new int[] { 550, 633, 66 }, new int[] { 1650, 11385, 50 }, new int[] { 15345, 19305, 880 } };
	/// <summary>
	/// Stat values shown at level 10. They are also the fill-bar denominators.
	/// </summary>
	int[][] maxinfoUnit = { new int[] { 5445, 2940, 605 }, new int[] { 3025, 8820, 302 }, new int[] { 2420, 4409, 326 }, new int[] { 3327, 10290, 363 }, new int[] { 3630, 6050, 423 }, new int[] { 3828, 26730, 110 }, new int[] { 31185, 40095, 1652 } };
	/// <summary>
	/// Cumulative stat increase by unit, stat and level minus one. SetInfoUnit reads indices 0 to 8
	/// of each row, and EffSuccess reads indices 0 to 9.
	/// </summary>
	int[][][] IncreaseinfoUnit = { new int[][] { new int[] { 0, 99, 297, 594, 990, 1485, 2079, 2772, 3564, 4455, 4455 }, new int[] { 0, 62, 155, 290, 484, 751, 1107, 1565, 2142, 2852, 4455 }, new int[] { 0, 9, 33, 67, 112, 167, 231, 303, 385, 473, 4455 } }, new int[][] { new int[] { 0, 56, 163, 324, 541, 816, 1151, 1551, 2017, 2552, 4455 }, new int[] { 0, 192, 466, 896, 1476, 2278, 3348, 4734, 6483, 8640, 4455 }, new int[] { 0, 6, 16, 32, 54, 82, 115, 154, 199, 251, 4455 } }, new int[][] { new int[] { 0, 45, 131, 259, 433, 653, 922, 1239, 1609, 2033, 4455 }, new int[] { 0, 95, 232, 436, 726, 1127, 1661, 2351, 3221, 4291, 4455 }, new int[] { 0, 6, 18, 34, 58, 87, 124, 169, 223, 285, 4455 } }, new int[][] { new int[] { 0, 63, 179, 352, 586, 888, 1265, 1719, 2258, 2887, 4455 }, new int[] { 0, 218, 545, 1028, 1713, 2648, 3882, 5460, 7431, 9841, 4455 }, new int[] { 0, 6, 18, 38, 63, 96, 137, 185, 242, 308, 4455 } }, new int[][] { new int[] { 0, 68, 195, 388, 646, 976, 1381, 1864, 2428, 3080, 4455 }, new int[] { 0, 120, 325, 628, 1047, 1597, 2294, 3152, 4188, 5417, 4455 }, new int[] { 0, 7, 22, 45, 74, 113, 160, 216, 281, 357, 4455 } }, new int[][] { new int[] { 0, 242, 484, 726, 968, 1210, 1452, 1694, 1936, 2178, 4455, }, new int[] { 0, 1705, 3410, 5115, 6820, 8525, 10230, 11935, 13640, 15345, 4455}, new int[] { 0, 7, 13, 20, 26, 33, 40, 46, 53, 60, 4455 } },new int[][] { new int[] { 0, 1760, 3520, 5280, 7040, 8800, 10560, 12320, 14080, 15840, 4455 }, new int[] { 0, 2310, 4620, 6930, 9240, 11550, 13860, 16170, 18480, 20790, 4455 }, new int[] { 0, 85, 171, 257, 343, 429, 514, 600, 686, 772, 4455 } } };


	SkeletonDataAsset SDA;
	public SkeletonAnimation skeletonUnit;
	public Image ImgPrice;
	public Image[] clipStat;
	public Sprite[] spritePrice;
	public GameObject btnUpgrade;
	public GameObject[] allbtn;
	public GameObject[] LockUnit;
	GameObject tu;
	public Transform SelectUnit;
	public Transform pointParent;
	public Transform btnClose;
	public Text[] textInfoCurrent;

	public Text textName;
	public Text textLevel;
	public Text textPrice;
	public Text textUpgrade;
	public Text textCoin;
	public Text textGem;

	int idUnit;
	public MainController _main;
	public UpgradeSuccess _upgradeSuccess;
	public RectTransform board;
	/// <summary>
	/// The slide-in tween completes before ProgressTutorial, so the hand is placed at the upgrade
	/// button's final position.
	/// </summary>
	void Start()
	{
		board.DOAnchorPosX(0f, 0.25f).SetEase(Ease.Linear).OnComplete(ProgressTutorial);
		OnclickbtnUnit(0);
		_upgradeSuccess.pointParent = pointParent;
	}
	void ProgressTutorial()
	{
		if (GameManager.Tutorial == 3)
		{
			ShowTutorial(btnUpgrade.transform);
		}
	}
	/// <summary>
	/// Creates the Tutorial prefab under pointParent at the button's position. It reparents the
	/// button into the prefab at sibling index 1 and adds a listener that reports the press to the
	/// tutorial controller.
	/// </summary>
	void ShowTutorial(Transform btn)
	{
		tu = Instantiate(Resources.Load("Tutorial")) as GameObject;
		tu.GetComponent<TutorialController>().SystemUnitTut(this);
		Transform t = tu.transform;
		t.SetParent(pointParent);
		t.localScale = Vector3.one;
		t.position = btn.position;
		btn.SetParent(tu.transform);
		btn.SetSiblingIndex(1);
		btn.localScale = Vector3.one;
		btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
	}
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
		// Reports tutorial progress to MainController before this panel is destroyed.
		_main.ProgressTutorial();
		Destroy(gameObject);
	}
	void Update()
	{
		textCoin.text = GameManager.totalCoin.ToString();
		textGem.text = GameManager.totalGem.ToString();
	}

	void SetLockUnit()
	{
		for (int i = 0; i < LockUnit.Length; i++)
		{
			// LockUnit[i] covers unit i + 1, so unit 0 is never locked; each overlay hides once
			// that unit's level is above zero.
			if (GameManager.levelUnit[i + 1] > 0)
			{
				LockUnit[i].SetActive(false);
			}
			else
			{
				LockUnit[i].SetActive(true);
			}
		}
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
	/// Stores the index first, because the select, skeleton, name and info refreshes all read
	/// idUnit.
	/// </summary>
	public void OnclickbtnUnit(int idU)
	{
		AudioController.Instance.SoundBtnAll();
		idUnit = idU;
		SetSelect();
		SetSkeletonUnit();
		SetTextName();
		SetInfoUnit();
	}
	void SetTextName()
	{
		textName.text = I2.Loc.ScriptLocalization.Get("HeroandUnit/" + "Name_UnitFruit_" + idUnit);
	}
	//---------------------------------------Upgrade-------------------------------------//
	public void OnclickUgrade()
	{
		AudioController.Instance.SoundBtnAll();
		if (GameManager.levelUnit[idUnit] < 10)
		{
			// Gem path: level 0 or levels 5 to 9, reported to the daily mission event. Coin path:
			// levels 1 to 4. For example, unit 3 costs 100 gems to unlock, then 5500 coins from
			// level 1. Level 10 does nothing.
			if (GameManager.levelUnit[idUnit] == 0 || GameManager.levelUnit[idUnit] >= 5)
			{
				if (GameManager.totalGem >= price[idUnit][GameManager.levelUnit[idUnit]])
				{
					GameManager.totalGem -= price[idUnit][GameManager.levelUnit[idUnit]];
					//Mission daily
					EventManager.TriggerEvent("MissionDaily", 3, price[idUnit][GameManager.levelUnit[idUnit]]);
					GameManager.levelUnit[idUnit] += 1;
					SetInfoUnit();
					// The effect is skipped on the unlock, because EffSuccess reads the increase
					// at level minus two. CheckMaxUnit runs after the level has risen, so it sees
					// the new level.
					if (GameManager.levelUnit[idUnit] > 1)
					{
						EffSuccess();
					}
					CheckMaxUnit();
				}
				else
				{
					GameManager.ShowNotification(0, pointParent);
				}
			}
			else
			{
				if (GameManager.totalCoin >= price[idUnit][GameManager.levelUnit[idUnit]])
				{
					GameManager.totalCoin -= price[idUnit][GameManager.levelUnit[idUnit]];
					GameManager.levelUnit[idUnit] += 1;
					SetInfoUnit();
					if (GameManager.levelUnit[idUnit] > 1)
					{
						EffSuccess();
					}
					CheckMaxUnit();
				}
				else
				{
					GameManager.ShowNotification(1, pointParent);
				}
			}
		}
	}
	void SetSelect()
	{
		// Reparents the shared highlight into the selected unit's button, scales it to 1.1 and
		// centres it.
		SelectUnit.SetParent(allbtn[idUnit].transform);
		SelectUnit.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		SelectUnit.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
	}
	void SetInfoUnit()
	{
		SetLockUnit();
		// At level 10 every stat shows its maximum with a full bar, and the upgrade button is
		// hidden.
		if (GameManager.levelUnit[idUnit] >= 10)//10 is max level
		{
			textLevel.text = "Lv.10";
			for (int i = 0; i < 3; i++)
			{
				textInfoCurrent[i].text = maxinfoUnit[idUnit][i].ToString();
				clipStat[i].fillAmount = 1;
			}
			btnUpgrade.SetActive(false);
		}
		else
		{
			// An unowned unit shows "Lv.1", its base stats, the unlock label and the gem price
			// icon with price[idUnit][0].
			if (GameManager.levelUnit[idUnit] == 0)
			{
				textLevel.text = "Lv.1";
				textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Unlock");
				for (int i = 0; i < 3; i++)
				{
					textInfoCurrent[i].text = infoUnit[idUnit][i].ToString();
					clipStat[i].fillAmount = (float)infoUnit[idUnit][i] / maxinfoUnit[idUnit][i];
				}
				btnUpgrade.SetActive(true);
				textPrice.text = price[idUnit][0].ToString();
				ImgPrice.sprite = spritePrice[1];
			}
			else
			{
				textLevel.text = GameManager.levelUnit[idUnit] == 10 ? "Lv." + GameManager.levelUnit[idUnit] : "Lv." + GameManager.levelUnit[idUnit] + " >> " + "Lv." + (GameManager.levelUnit[idUnit] + 1);
				textUpgrade.text = I2.Loc.ScriptLocalization.Get("UIText/Main_Button_Upgrade");
				for (int i = 0; i < 3; i++)
				{
					// Each stat is the base plus the cumulative increase at level minus one. For
					// example, unit 0 at level 2 shows 990 + 99 = 1089 for stat 0, with a bar of
					// 1089 / 5445 = 0.2.
					textInfoCurrent[i].text = (infoUnit[idUnit][i] + IncreaseinfoUnit[idUnit][i][GameManager.levelUnit[idUnit] - 1]).ToString();
					clipStat[i].fillAmount = (float)(infoUnit[idUnit][i] + IncreaseinfoUnit[idUnit][i][GameManager.levelUnit[idUnit] - 1]) / maxinfoUnit[idUnit][i];
				}
				btnUpgrade.SetActive(true);
				textPrice.text = price[idUnit][GameManager.levelUnit[idUnit]].ToString();
				if (GameManager.levelUnit[idUnit] >= 5)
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
	/// <summary>
	/// Units 0 to 3 add one to their numberMaxUnit count on reaching levels 3, 6 and 10. Units 4
	/// and up add one only at levels 6 and 10.
	/// </summary>
	void CheckMaxUnit()
	{
		if (idUnit < 4)
		{
			if (GameManager.levelUnit[idUnit] == 3 || GameManager.levelUnit[idUnit] == 6 || GameManager.levelUnit[idUnit] == 10)
			{
				GameManager.numberMaxUnit[idUnit]++;
			}
		}
		else
		{
			if (GameManager.levelUnit[idUnit] == 6 || GameManager.levelUnit[idUnit] == 10)
			{
				GameManager.numberMaxUnit[idUnit]++;
			}
		}
	}
	/// <summary>
	/// Computes each stat's gain for the level just reached from consecutive cumulative increases.
	/// For example, unit 0 reaching level 3 gives 297 - 99 = 198, 155 - 62 = 93 and 33 - 9 = 24.
	/// </summary>
	void EffSuccess()
	{
		int[] value = new int[3];

		for (int i = 0; i < 3; i++)
		{
			value[i] = IncreaseinfoUnit[idUnit][i][GameManager.levelUnit[idUnit] - 1] - IncreaseinfoUnit[idUnit][i][GameManager.levelUnit[idUnit] - 2];
		}
		_upgradeSuccess.InstanceEffSuccessThree(value);
	}
	void SetSkeletonUnit()
	{
		// Loads the unit's Spine skeleton data from Resources by index, resets the skeleton on the
		// new asset and loops "stand" on track 0.
		SDA = Resources.Load("SkeletonUnit/" + idUnit) as SkeletonDataAsset;
		skeletonUnit.skeletonDataAsset = SDA;
		skeletonUnit.skeleton.SetToSetupPose();
		skeletonUnit.Reset();
		skeletonUnit.state.SetAnimation(0, "stand", true);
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

/*
 * Runs a hero upgrade screen where the player chooses one of three heroes, sees its level and
 * three stats, pays coins or gems to unlock or level it up, makes it the active hero, and previews
 * its two skill animations. All progress is kept in GameManager statics. idHr marks the hero on
 * screen, and every refresh helper reads it, so OnclickAllHeroes sets it before calling them.
 * Upgrades first write GameManager and then redraw through SetInfoPlayer. Skill previews run
 * through the Spine state's Event and Complete callbacks, which spawn effect prefabs and return
 * the hero to its idle loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using I2.Loc;
public class SystemHero : MonoBehaviour {
	/// <summary>
	/// Each row is one hero id and is indexed by the current level. Entry 0 is the unlock cost, and
	/// OnclickUgrade charges levels 1–9 in coins and levels 10–19 in gems. Example: hero 1 pays
	/// 11000 coins at level 3 and 130 gems at level 12.
	/// </summary>
	private int[][] price = new int[][]{
		new int[]{0,3700,4500,6050,8250,10500,12000,14000,16500,18500,
		50,60,70,80,90,100,110,120,130,140},
		new int[]{500,7000,8400,11000,15000,19000,23000,27000,32000,35000,
		90,110,130,150,170,190,210,230,250,270},
		new int[]{2000,12000,14000,19500,27500,35000,42500,49500,57000,60500,
		170,200,240,270,310,340,370,410,440,480}
	};
	/// <summary>
	/// Level-1 stat values for each hero. The value shown at level L is infoPlayer + (L-1) *
	/// IncreaseinfoPlayer.
	/// </summary>
	private int[][] infoPlayer = new int[][]{
		new int[]{583,247,55},
		new int[]{2310,1485, 220},
		new int[]{3465,2475,330}
	};
	/// <summary>
	/// Shown at level 20, and used as the denominator for every stat bar fill.
	/// </summary>
	private int[][] maxinfoPlayer = new int[][]{
		new int[]{6226,2671,577},
		new int[]{12342,5330,888 },
		new int[]{18722,10688,1186 }
	};
	/// <summary>
	/// Gain per level for each stat. The same row is passed to the upgrade-success effect.
	/// </summary>
	private int[][] IncreaseinfoPlayer = new int[][]{
		new int[]{297,127,28},
		new int[]{528,202,35},
		new int[]{803,432,45}
	};
	
    SkeletonDataAsset SDA;
	
	public SkeletonAnimation skeletonHero;
	public Image ImgPrice;

	public Image[] ImgSkill;
	public Image[] clipStat;
	public Sprite[] spritePrice;

	public GameObject btnUpgrade,btnPick;
	public GameObject[] allbtn,LockHero;
	public GameObject effSuccess;
	GameObject tu;

	public Transform SelectHero,pointParent,btnClose;
	public Text[] textInfoCurrent;
	public Text textNameHero,textLevel,textPrice,textUpgrade;
	public Text textCoin, textGem;
	/// <summary>
	/// Index of the hero on screen. It selects the row in every table and in GameManager.levelHero.
	/// </summary>
	int idHr = 0;
	public MainController _main;
	public UpgradeSuccess _upgradeSuccess;
	public RectTransform board;
	/// <summary>
	/// True while a skill preview plays. It blocks a second skill until AnimationComplete clears
	/// it.
	/// </summary>
	bool isSKill;
	void Start () {
		// The tutorial step starts only after the slide-in tween finishes.
		board.DOAnchorPosX(0f,0.25f).SetEase(Ease.Linear).OnComplete(ProgressTutorial);
		idHr = GameManager.idHero;
		OnSkeleton();
		OnclickAllHeroes(idHr);

		_upgradeSuccess.pointParent = pointParent;
	}
	void ProgressTutorial() {
		if(GameManager.Tutorial == 1) {
			ShowTutorial(btnUpgrade.transform);
		}
	}
	/// <summary>
	/// Spawns the Tutorial prefab under pointParent at the button's position, then moves the button
	/// into the overlay at sibling index 1 so it draws inside it. The added listener forwards
	/// clicks to the tutorial hand and is not removed here.
	/// </summary>
	void ShowTutorial(Transform btn) {
		tu = Instantiate (Resources.Load ("Tutorial")) as GameObject;
		tu.GetComponent<TutorialController> ().SystemHeroTut (this);
		Transform tf = tu.transform;
		tf.SetParent (pointParent);
		tf.localScale = Vector3.one;
		tf.position = btn.position;

		btn.SetParent(tu.transform);
		btn.SetSiblingIndex(1);
		btn.localScale = Vector3.one;
		btn.GetComponent<Button>().onClick.AddListener(()=>{
			tu.GetComponent<TutorialController>().OnclickHandTutorial();	
		});	
	}
	public void AfterTutorialUpgrade() {
		ShowTutorial(btnClose);
	}
	void OnSkeleton() {
		skeletonHero.state.Complete += AnimationComplete;
		skeletonHero.state.Event += ActiveSkill;
	}
	/// <summary>
	/// Calling this before OnSkeleton keeps each handler from being attached twice.
	/// </summary>
	void DisableSkeleton() {
		skeletonHero.state.Complete -= AnimationComplete;
		skeletonHero.state.Event -= ActiveSkill;
	}
	/// <summary>
	/// LockHero[i] belongs to hero i+1, so hero 0 has no lock. A lock shows while that hero's level
	/// is 0.
	/// </summary>
	void SetLockHero() {
		for(int i = 0;i < LockHero.Length; i++) {
			if(GameManager.levelHero[i+1] > 0) {
				LockHero[i].SetActive(false);
			}else {
				LockHero[i].SetActive(true);
			}
		}
	}
	/// <summary>
	/// Refreshes the currency labels every frame, so any balance change shows at once.
	/// </summary>
	void Update() {
		textCoin.text = GameManager.totalCoin.ToString();
		textGem.text = GameManager.totalGem.ToString();
	}
	/// <summary>
	/// Level 0 (unlock) and levels 10–19 are paid in gems, and levels 1–9 in coins, each at
	/// price[idHr][level]. Level 20 does nothing. If funds are short, notification 0 (gems) or 1
	/// (coins) appears and nothing changes. Hero 0's unlock costs price[0][0] = 0 gems, so it
	/// succeeds with any balance.
	/// </summary>
	public void OnclickUgrade() {
		AudioController.Instance.SoundBtnAll();
		if (GameManager.levelHero[idHr] < 20) {
			if(GameManager.levelHero[idHr] == 0 || GameManager.levelHero[idHr] >= 10) {
				if(GameManager.totalGem >= price[idHr][GameManager.levelHero[idHr]]) {
					GameManager.totalGem -= price[idHr][GameManager.levelHero[idHr]];
					// Reported before the increment, so the index still points at the level just
					// paid for.
					EventManager.TriggerEvent("MissionDaily", 3,price[idHr][GameManager.levelHero[idHr]],null);
					GameManager.levelHero[idHr]++;
					SetInfoPlayer();
					// A new level of 1 means the hero was just unlocked, so no stat-gain effect
					// plays.
					if(GameManager.levelHero[idHr] > 1) {
						_upgradeSuccess.InstanceEffSuccessThree(IncreaseinfoPlayer[idHr]);
					}
				}else {
					GameManager.ShowNotification(0,pointParent);
				}
			}else {
				if(GameManager.totalCoin >= price[idHr][GameManager.levelHero[idHr]]) {
					GameManager.totalCoin -= price[idHr][GameManager.levelHero[idHr]];
					GameManager.levelHero[idHr]++;
					SetInfoPlayer();
					if(GameManager.levelHero[idHr] > 1) {
						_upgradeSuccess.InstanceEffSuccessThree(IncreaseinfoPlayer[idHr]);
					}
				}else {
					GameManager.ShowNotification(1,pointParent);
				}
			}
		}
	}
	/// <summary>
	/// Example: hero 0 at level 5 shows 583 + 4*297 = 1771 for its first stat, with a bar of
	/// 1771/6226 ≈ 0.28. Level 0 shows the level-1 stats, the Unlock label and the price
	/// price[idHr][0].
	/// </summary>
	void SetInfoPlayer() {
		SetLockHero();
		SetBtnPick();
		if(GameManager.levelHero[idHr] >= 20) {
			textLevel.text = "Lv.20";
			for(int i = 0 ; i < textInfoCurrent.Length; i++) {
				textInfoCurrent[i].text = maxinfoPlayer[idHr][i].ToString();
				clipStat[i].fillAmount = 1;
			}
			btnUpgrade.SetActive(false);
		}else {
			if(GameManager.levelHero[idHr] == 0) {
				textLevel.text = "Lv.1";
				textUpgrade.text = ScriptLocalization.Get("UIText/Main_Button_Unlock");
				for(int i = 0 ; i < 3;i++) {
					textInfoCurrent[i].text = infoPlayer[idHr][i].ToString();
					clipStat[i].fillAmount = (float)infoPlayer[idHr][i] / maxinfoPlayer[idHr][i];
				}
				btnUpgrade.SetActive(true);
				textPrice.text = price[idHr][0].ToString();
				ImgPrice.sprite = spritePrice[1];
			}else {
				textLevel.text = GameManager.levelHero[idHr] == 20 ? "Lv."+GameManager.levelHero[idHr] : "Lv."+GameManager.levelHero[idHr]+" >> Lv."+(GameManager.levelHero[idHr]+1);
				textUpgrade.text = ScriptLocalization.Get("UIText/Main_Button_Upgrade");
				for(int i = 0 ; i < textInfoCurrent.Length; i++) {
					textInfoCurrent[i].text = (infoPlayer[idHr][i] + (GameManager.levelHero[idHr] - 1) * IncreaseinfoPlayer[idHr][i]).ToString();
					clipStat[i].fillAmount = (float)(infoPlayer[idHr][i] + (GameManager.levelHero[idHr] - 1) * IncreaseinfoPlayer[idHr][i]) / maxinfoPlayer[idHr][i];
				}
				btnUpgrade.SetActive(true);
				textPrice.text = price[idHr][GameManager.levelHero[idHr]].ToString();
				// spritePrice[1] goes with the gem-paid levels (0 and 10–19) and spritePrice[0]
				// with the coin-paid levels 1–9, matching what OnclickUgrade charges.
				if(GameManager.levelHero[idHr] >= 10) {
					ImgPrice.sprite = spritePrice[1];
				}else {
					ImgPrice.sprite = spritePrice[0];
				}
			}
		}
		ImgPrice.SetNativeSize();
	}
	void SetSelectHero() {
		SelectHero.SetParent(allbtn[idHr].transform);
		SelectHero.localScale = new Vector3(1.1f,1.1f,1.1f);
		SelectHero.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}
	/// <summary>
	/// Pick is offered only for an unlocked hero that is not already GameManager.idHero.
	/// </summary>
	void SetBtnPick() {
		if(GameManager.levelHero[idHr] >= 1) {
			if(idHr != GameManager.idHero) {
				btnPick.SetActive(true);
			}else {
				btnPick.SetActive(false);
			}
		}else {
			btnPick.SetActive(false);
		}
	}
	public void OnclickClose() {
		AudioController.Instance.SoundBtnAll();
		board.DOAnchorPosX(-2000f,0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	void DestroyObject() {
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Fires on Spine animation events. It matches the state's string form against the skill names
	/// and spawns that hero's effect at a per-hero offset. Any id other than 0 or 1 gets hero 2's
	/// effect.
	/// </summary>
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		switch (state.ToString()) {
			case "skill1": {
				if(idHr == 0) {
					LoadSkill("Skill1_Player1", new Vector3(1.5f,1.2f,0));	
				}else if(idHr == 1) {
					LoadSkill("Skill1_Player2", new Vector3(3.6f,1.2f,0));	
				}else {
					LoadSkill("Skill1_Player3", new Vector3(0,0,0));	
				}
				break;
			}
			case "skill2": {
				if(idHr == 0) {
					LoadSkill("Skill2_Player1", new Vector3(0,1f,0));	
				}else if(idHr == 1) {
					LoadSkill("Skill2_Player2", new Vector3(0,0.2f,0));	
				}else {
					LoadSkill("Skill2_Player3", new Vector3(0,0,0));
				}
				break;
			}
		}
	}
	/// <summary>
	/// The effect is parented to the skeleton, so it follows the hero.
	/// </summary>
	void LoadSkill(string name, Vector3 pos) {
		GameObject eff = Instantiate (Resources.Load ("PlayerUISkill/"+name),skeletonHero.transform.position + pos,Quaternion.identity) as GameObject;
		eff.transform.SetParent(skeletonHero.transform);
	}
	public void OnclickCloseTut(){
		AudioController.Instance.SoundBtnAll();
		board.DOAnchorPosX(-2000f,0.25f).SetEase(Ease.Linear).OnComplete(DestroyObjectTut);
	}
	/// <summary>
	/// Tells _main to continue the tutorial before the panel is destroyed.
	/// </summary>
	void DestroyObjectTut() {
		_main.ProgressTutorial();
		Destroy(this.gameObject);
	}
	public void OnclickPickHero() {
		AudioController.Instance.SoundBtnAll();
		// After this assignment, SetBtnPick hides the pick button because the ids now match.
		GameManager.idHero = idHr;
		SetBtnPick();
		if(_main != null) {
			_main.SetPickHero();
		}
	}
	public void OnclickAllHeroes(int idHero) {
		AudioController.Instance.SoundBtnAll();
		// Set first because every helper below reads idHr. Start also calls this, so the button
		// sound plays on open.
		idHr = idHero;
		SetTextHero();
		SetIconSkillHero();
		SetSelectHero();
		SetSkeletonHero();
		SetInfoPlayer();
	}
	void SetTextHero() {
		textNameHero.text = ScriptLocalization.Get("HeroandUnit/Name_RoboFruit_"+idHr);
	}
	void SetIconSkillHero() {
		for (int i = 0; i < ImgSkill.Length; i++) {
			// Each hero owns two consecutive icon indices. With two images, hero 1 loads
			// IconSkill/2 and IconSkill/3.
			ImgSkill[i].sprite = Resources.Load<Sprite>("IconSkill/"+(i+(idHr*2)));
		}
	}
	void SetSkeletonHero() {
		// The asset depends on both the hero and GameManager.idSword + 1. After the reset, the
		// handlers are removed and re-added so the current state carries one subscription of each.
		SDA = (SkeletonDataAsset)Resources.Load("SkeletonHero/Hero_"+idHr+"_"+(GameManager.idSword+1));
		skeletonHero.skeletonDataAsset = SDA;
		skeletonHero.skeleton.SetToSetupPose();
		skeletonHero.Reset ();
		skeletonHero.state.SetAnimation (0, "stand_sword", true); 
		DisableSkeleton();
		OnSkeleton();
	}
	public void SetAnim(string name, bool loop) {
		// Track 0 restarts only when the name differs, so repeated idle requests don't restart the
		// loop.
		if(skeletonHero.state.GetCurrent (0).animation.name != name) {
			skeletonHero.state.SetAnimation (0, name, loop);
		}
	}
	public void OnclickSkill1() {
		AudioController.Instance.SoundBtnAll();
		if(!isSKill) {
			SetAnim("skill1",false);
			isSKill = true;
		}
	}
	public void OnclickSKill2() {
		AudioController.Instance.SoundBtnAll();
		if(!isSKill) {
			SetAnim("skill2",false);
			isSKill = true;
		}
	}
	/// <summary>
	/// Runs on every completion, including each idle loop. SetAnim then does nothing, but isSKill
	/// is still cleared.
	/// </summary>
	void AnimationComplete(Spine.AnimationState state, int trackIndex, int count) {
		SetAnim("stand_sword",true);
		isSKill = false;
	}
	public void OnclickAddShopGem() {
		_main.OnclickAddShopGem();
	}
	public void OnclickAddShopCoin() {
		_main.OnclickAddShopCoin();
	}
}

/*
 * Runs the master character's upgrade screen: it shows the level and three stats from
 * GameManager.levelMaster, charges coins or gems for each level, and previews three skill
 * animations. An upgrade writes GameManager and then redraws through SetInfoPlayer. Skill locks
 * follow whether heroes 1 and up are unlocked in GameManager.levelHero. Spine callbacks spawn
 * skill effects and return the character to the "stand" loop.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Spine.Unity;
using Spine;
using I2.Loc;


public class SystemMaster : MonoBehaviour {
	/// <summary>
	/// Indexed by the current master level. Levels 0–9 pay coins and 10–19 pay gems, so going from
	/// 0 to 1 costs 0 coins.
	/// </summary>
	private int[] price = new int[]{
		0,15600,21600,37800,45600,64000,84000,105000,125000,150000,
		50,60,70,80,90,100,110,120,130,140
	};
	/// <summary>
	/// Level-1 stats. The shown value is infoPlayer + (level-1) * IncreaseinfoPlayer, and each bar
	/// is divided by maxinfoPlayer.
	/// </summary>
	private int[] infoPlayer = new int[]{
		4240,9000,320
	};
	private int[] maxinfoPlayer = new int[]{
		18110,19412,1327
	};
	private int[] IncreaseinfoPlayer = new int[]{
		730,548,53
	};

	public SkeletonAnimation skeletonHero;
	public Image ImgPrice;
	public Image[] clipStat;
	public Sprite[] spritePrice;

	public GameObject btnUpgrade;
	public GameObject[] LockHero,LockSkill;
	public GameObject effSuccess;

	public Transform pointParent;
	public Text[] textInfoCurrent;
	public Text textLevel,textPrice,textCoin,textGem;
	public MainController _main;
	public UpgradeSuccess _upgradeSuccess;
	public RectTransform board;
	bool isSKill;
	void Start () {
		board.DOAnchorPosX(0f,0.25f).SetEase(Ease.Linear);
		OnSkeleton();
		SetInfoPlayer();
		_upgradeSuccess.pointParent = pointParent;
	}
	void OnSkeleton() {
		skeletonHero.state.Complete += AnimationComplete;
		skeletonHero.state.Event += ActiveSkill;
	}
	/// <summary>
	/// LockHero[i] and LockSkill[i] both track hero i+1, so LockSkill needs at least as many
	/// entries as LockHero.
	/// </summary>
	void SetLockHero() {
		for(int i = 0;i < LockHero.Length; i++) {
			if(GameManager.levelHero[i+1] > 0) {
				LockHero[i].SetActive(false);
				LockSkill[i].SetActive(false);
			}else {
				LockHero[i].SetActive(true);
				LockSkill[i].SetActive(true);
			}
		}
	}
	void Update() {
		textCoin.text = GameManager.totalCoin.ToString();
		textGem.text = GameManager.totalGem.ToString();
	}
	/// <summary>
	/// Unlike the hero screen, there is no gem-paid unlock step and no mission report, and the
	/// effect plays on every success. Example: level 10 costs price[10] = 50 gems. When funds are
	/// short, notification 0 or 1 shows and nothing changes.
	/// </summary>
	public void OnclickUgrade() {
		AudioController.Instance.SoundBtnAll();
		if (GameManager.levelMaster < 20) {
			if(GameManager.levelMaster >= 10) {
				if(GameManager.totalGem >= price[GameManager.levelMaster]) {
					GameManager.totalGem -= price[GameManager.levelMaster];
					GameManager.levelMaster++;
					SetInfoPlayer();
					_upgradeSuccess.InstanceEffSuccessThree(IncreaseinfoPlayer);	
				}else {
					GameManager.ShowNotification(0,pointParent);
				}
			}else {
				if(GameManager.totalCoin >= price[GameManager.levelMaster]) {
					GameManager.totalCoin -= price[GameManager.levelMaster];
					GameManager.levelMaster++;
					SetInfoPlayer();
					_upgradeSuccess.InstanceEffSuccessThree(IncreaseinfoPlayer);		
				}else {
					GameManager.ShowNotification(1,pointParent);
				}
			}
		}
	}
	/// <summary>
	/// Level 20 shows the max values with full bars and hides the upgrade button. Otherwise stats
	/// follow the linear formula; at level 3 the first stat is 4240 + 2*730 = 5720, with a bar of
	/// 5720/18110 ≈ 0.32.
	/// </summary>
	void SetInfoPlayer() {
		SetLockHero();
		if(GameManager.levelMaster >= 20) {
			textLevel.text = "Lv.20";
			for(int i = 0 ; i < textInfoCurrent.Length; i++) {
				textInfoCurrent[i].text = maxinfoPlayer[i].ToString();
				clipStat[i].fillAmount = 1;
			}
			btnUpgrade.SetActive(false);
		}else {
			textLevel.text = GameManager.levelMaster == 20 ? "Lv."+GameManager.levelMaster : "Lv."+GameManager.levelMaster+" >> Lv."+(GameManager.levelMaster+1);
			for(int i = 0 ; i < textInfoCurrent.Length; i++) {
				textInfoCurrent[i].text = (infoPlayer[i] + (GameManager.levelMaster - 1) * IncreaseinfoPlayer[i]).ToString();
				clipStat[i].fillAmount = (float)(infoPlayer[i] + (GameManager.levelMaster - 1) * IncreaseinfoPlayer[i]) / maxinfoPlayer[i];
			}
			btnUpgrade.SetActive(true);
			textPrice.text = price[GameManager.levelMaster].ToString();
			// The price icon follows the currency OnclickUgrade charges at this level.
			if(GameManager.levelMaster >= 10) {
				ImgPrice.sprite = spritePrice[1];
			}else {
				ImgPrice.sprite = spritePrice[0];
			}
		}
		ImgPrice.SetNativeSize();
	}
	
	public void OnclickClose() {
		AudioController.Instance.SoundBtnAll();
		board.DOAnchorPosX(-2000f,0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	void DestroyObject() {
		Destroy(this.gameObject);
	}
	/// <summary>
	/// Restarts track 0 only for a new name, so the idle loop is not restarted by repeat calls.
	/// </summary>
	public void SetAnim(string name, bool loop) {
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
	/// Ignored while another skill is playing, as with the other skill buttons.
	/// </summary>
	public void OnclickSKill3() {
		AudioController.Instance.SoundBtnAll();
		if(!isSKill) {
			SetAnim("skill3",false);
			isSKill = true;
		}
	}
	/// <summary>
	/// Returns to the idle "stand" loop. isSKill clears on every completion, idle loops included.
	/// </summary>
	void AnimationComplete(Spine.AnimationState state, int trackIndex, int count) {
		SetAnim("stand",true);
		isSKill = false;
	}
	/// <summary>
	/// Each skill's effect spawns at the skeleton position with no offset.
	/// </summary>
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e) {
		switch (state.ToString()) {
			case "skill1": {
				LoadSkill("Skill1_Master", new Vector3(0,0,0));	
				break;
			}
			case "skill2": {
				LoadSkill("Skill2_Master", new Vector3(0,0,0));	
				break;
			}
			case "skill3": {
				LoadSkill("Skill3_Master", new Vector3(0,0,0));	
				break;
			}
		}
	}
	void LoadSkill(string name, Vector3 pos) {
		GameObject eff = Instantiate (Resources.Load ("PlayerUISkill/"+name),skeletonHero.transform.position + pos,Quaternion.identity) as GameObject;
		eff.transform.SetParent(skeletonHero.transform);
	}
	public void OnclickAddShopGem() {
		_main.OnclickAddShopGem();
	}
	public void OnclickAddShopCoin() {
		_main.OnclickAddShopCoin();
	}
}

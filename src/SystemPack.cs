/*
 * Shows one promo pack popup chosen by idPack, fills in store prices, and grants rewards after a
 * purchase. The popup registers itself with InappController.singleton while it exists. Buy buttons
 * start the store purchase, and the BuySuccess methods add currency, levels or items to
 * GameManager before AfterSuccess marks the pack as bought.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
public class SystemPack : MonoBehaviour {
	public int idPack;
	public Transform board;
	public GameObject[] allPack,btnBuyPack;
	public MainController _main;
	[SerializeField] 
    private Text textPriceGem;
    [SerializeField] 
    private Text textSalePriceGem;
	[SerializeField] 
    private Text textPriceGold;		
    [SerializeField] 
    private Text textSalePriceGold;
	[SerializeField] 
    private Text textPriceHp;		
    [SerializeField] 
    private Text textSalePriceHp;
	[SerializeField] 
    private Text textPriceUnit;		
    [SerializeField] 
    private Text textSalePriceUnit;
    [SerializeField] 
    private Text textPriceHero;
    [SerializeField] 
    private Text textSalePriceHero;
    /// <summary>
    /// Registered here and removed in OnDestroy, so InappController holds this popup only while it
    /// exists.
    /// </summary>
    private void Awake()
    {
        InappController.singleton.SystemPack = this;
    }
	void Start () {
		board.localScale = new Vector3(0.3f,0.3f,0.3f);
		board.DOScale(1f,0.5f).SetEase(Ease.Linear);
		SetPack();
	}
    private void OnDestroy()
    {
        InappController.singleton.SystemPack = null;
    }
	/// <summary>
	/// Only allPack[idPack] stays active. A price label keeps its existing text when a product
	/// lookup returns null.
	/// </summary>
	void SetPack() {
		for(int i = 0;i < allPack.Length; i++) {
			if(i == idPack) {
				allPack[i].SetActive(true);
			}else {
				allPack[i].SetActive(false);
			}
		}
		IAPProduct item;
        item = InappController.GetProductById("com.privirex.superhero.fruit.diamondpack");
		if (item != null)
            textPriceGem.text = item.Price;
		item = InappController.GetProductById("com.privirex.superhero.fruit.goldpack");
		if (item != null)
            textPriceGold.text = item.Price;
		item = InappController.GetProductById("com.privirex.superhero.fruit.health");
		if (item != null)
            textPriceHp.text = item.Price;
		item = InappController.GetProductById("com.privirex.superhero.fruit.unitpack");
		if (item != null)
            textPriceUnit.text = item.Price;
		item = InappController.GetProductById("com.privirex.superhero.fruit.heropack");
		if (item != null)
            textPriceHero.text = item.Price;
	}
	public void OnclickClose() {
		AudioController.Instance.SoundBtnAll();
		board.DOScale(0.3f,0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	void DestroyObject() {
		Destroy(this.gameObject);
	}
	public void OnclickBuyPackGem() {
        InappController.BuyDiamondPackage();
	}
	public void BuySuccessGem() {
		GameManager.totalGem += 500;
		AfterSuccess(0);
	}
	public void OnclickBuyPackGold() {
        InappController.BuyGoldPackage();
	}
	public void BuySuccessGold() {
		GameManager.totalCoin += 80000;
		AfterSuccess(1);
	}
	public void OnclickBuyPackHp() {
        InappController.BuyHealth();
	}
	public void BuySuccessHp() {
		// The unit level rises only while it is below 10. Every support item gains 6 either way.
		if(GameManager.levelUnit[5] < 10) {
			GameManager.levelUnit[5]++;
		}
		for(int i = 0; i < GameManager.itemSupport.Length; i++) {
			GameManager.itemSupport[i] += 6;
		}
		AfterSuccess(2);
	}
	public void OnclickBuyPackUnit7() {
        InappController.BuyUnitPackage();
	}
	public void BuySuccessUnit7() {
		if(GameManager.levelUnit[6] < 10) {
			GameManager.levelUnit[6]++;
		}
		GameManager.itemSupport[0] += 2;
		GameManager.totalCoin += 30000;
		AfterSuccess(3);
	}
	public void OnclickBuyPackHero3() {
        InappController.BuyHeroPackage();
	}
	public void BuySuccessHero3() {
		// Hero 2 gains a level only while it is below 10. The coins are granted regardless.
		if(GameManager.levelHero[2] < 10) {
			GameManager.levelHero[2]++;
		}
		GameManager.totalCoin += 120000;
		AfterSuccess(4);
	}
	/// <summary>
	/// id is the pack index. This sets its _promoPack flag to 1, hides its buy button, and asks
	/// _main, when present, to refresh the pack buttons.
	/// </summary>
	void AfterSuccess(int id) {
		GameManager._promoPack[id] = 1;
		btnBuyPack[id].SetActive(false);
		if(_main != null) {
			_main.SetBtnPack();
		}
	}
}

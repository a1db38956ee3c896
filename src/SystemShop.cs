/*
 * Runs a shop panel with switchable tabs that sells gem packs through in-app purchase, and lets
 * the player exchange gems for coins or support items. Start slides the board in, opens the tab in
 * idbtnShop and fills the labels. Every purchase reads and writes the static totals and counters
 * on GameManager. Update copies the coin and gem totals into their labels each frame, so any
 * change shows without an explicit refresh. Closing slides the board off to the left and destroys
 * the panel when the tween ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;

public class SystemShop : MonoBehaviour
{
	public int idbtnShop;
	public RectTransform board;
	public GameObject[] btnOn;
	public GameObject[] allShop;
	public Text textGem;
	public Text textCoin;

	public Text[] textNumberSupport;

	public Text textPrice1, textPrice2, textPrice3, textPrice4, textPrice5;

	/// <summary>
	/// Gem cost of each coin pack, by the same index as the coin amounts in OnclickBuyCoin; for
	/// example, pack 1 costs 100 gems and gives 22000 coins.
	/// </summary>
	int[] priceChangeGem = { 50, 100, 200, 300 };
	/// <summary>
	/// Gem cost of each support item, by the same index as GameManager.itemSupport and
	/// keyI2ShopSupport.
	/// </summary>
	int[] priceItemSupport = { 30, 20, 100 };

	public MainController _main;
	public Transform pointParent;
	string[] keyI2ShopSupport = { "Shop_HealthPotion", "Shop_ManaPotion", "Shop_SkillSpecial" };
	void Start()
	{
		board.DOAnchorPosX(0f, 0.25f).SetEase(Ease.Linear);
		OnclickbtnAllShop(idbtnShop);
		SetTextSupport();
	}

	/// <summary>
	/// Writes each support item's localized name followed by its owned count, such as a name plus "
	/// x3". It then shows the store price for each of the five gem packs, and leaves a label
	/// unchanged when its product lookup returns null.
	/// </summary>
	void SetTextSupport()
	{
		IAPProduct product1, product2, product3, product4, product5;
		for (int i = 0; i < GameManager.itemSupport.Length; i++)
		{
			textNumberSupport[i].text = I2.Loc.ScriptLocalization.Get("UIText/" + keyI2ShopSupport[i]) + " x" + GameManager.itemSupport[i];
		}
		product1 = InappController.GetProductById("com.privirex.superhero.fruit.80diamonds");
		if (product1 != null)
		{
			textPrice1.text = product1.Price;
		}
		product2 = InappController.GetProductById("com.privirex.superhero.fruit.400diamonds");
		if (product2 != null)
		{
			textPrice2.text = product2.Price;
		}
		product3 = InappController.GetProductById("com.privirex.superhero.fruit.800diamonds");
		if (product3 != null)
		{
			textPrice3.text = product3.Price;
		}
		product4 = InappController.GetProductById("com.privirex.superhero.fruit.1600diamonds");
		if (product4 != null)
		{
			textPrice4.text = product4.Price;
		}
		product5 = InappController.GetProductById("com.privirex.superhero.fruit.4000diamonds");
		if (product5 != null)
		{
			textPrice5.text = product5.Price;
		}
	}
	void Update()
	{
		textCoin.text = GameManager.totalCoin.ToString();
		textGem.text = GameManager.totalGem.ToString();
	}
	/// <summary>
	/// Turns on only the tab and button highlight whose index equals idbtn and turns off every
	/// other one. The loop runs to allShop.Length and also indexes btnOn, so btnOn needs at least
	/// as many entries.
	/// </summary>
	public void OnclickbtnAllShop(int idbtn)
	{
		AudioController.Instance.SoundBtnAll();
		for (int i = 0; i < allShop.Length; i++)
		{
			if (i == idbtn)
			{
				btnOn[i].SetActive(true);
				allShop[i].SetActive(true);
			}
			else
			{
				btnOn[i].SetActive(false);
				allShop[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hands the pack index to the matching InappController purchase call; an index outside 0 to 4
	/// plays the click sound and does nothing else.
	/// </summary>
	public void OnclickBuyGem(int idBuy)
	{
		AudioController.Instance.SoundBtnAll();
		switch (idBuy)
		{
			case 0:
				InappController.Buy80();
				break;
			case 1:
				InappController.Buy400();
				break;
			case 2:
				InappController.Buy800();
				break;
			case 3:
				InappController.Buy1600();
				break;
			case 4:
				InappController.Buy4000();
				break;
		}
	}
	public void OnclickBuyCoin(int idBuy)
	{
		AudioController.Instance.SoundBtnAll();
		// Gems are taken before coins are added, and the spend is reported to the daily mission
		// event with id 3. Notification 0 is the same one the upgrade panels show when gems run
		// short.
		if (GameManager.totalGem >= priceChangeGem[idBuy])
		{
			GameManager.totalGem -= priceChangeGem[idBuy];
			//Mission daily
			EventManager.TriggerEvent("MissionDaily", 3, priceChangeGem[idBuy]);

			switch (idBuy)
			{
				case 0:
					GameManager.totalCoin += 10000;
					break;
				case 1:
					GameManager.totalCoin += 22000;
					break;
				case 2:
					GameManager.totalCoin += 50000;
					break;
				case 3:
					GameManager.totalCoin += 80000;
					break;
			}

		}
		else
		{
			GameManager.ShowNotification(0, pointParent);
		}
	}
	public void OnclickBuySupport(int idBuy)
	{
		AudioController.Instance.SoundBtnAll();

		// For example, idBuy 2 costs 100 gems and adds one to itemSupport[2]. SetTextSupport then
		// runs again so the new count shows at once.
		if (GameManager.totalGem >= priceItemSupport[idBuy])
		{
			GameManager.totalGem -= priceItemSupport[idBuy];
			//Mission daily
			EventManager.TriggerEvent("MissionDaily", 3, priceItemSupport[idBuy]);
			GameManager.itemSupport[idBuy] += 1;
			SetTextSupport();
		}
		else
		{
			GameManager.ShowNotification(0, pointParent);
		}
	}

	public void OnclickClose()
	{
		AudioController.Instance.SoundBtnAll();

		// The panel is destroyed only in the tween's OnComplete, after the board has moved off
		// screen.
		board.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
	}
	void DestroyObject()
	{
		Destroy(gameObject);
	}
}

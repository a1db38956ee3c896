/*
 * Buys store products through EasyMobile's InAppPurchasing and applies what was bought. The Buy
 * methods start a purchase by product name. The completion event, subscribed while the object is
 * enabled, adds gems at once for the diamond products and hands the pack products to the
 * registered SystemPack screen. Only the first instance persists and acts on events.
 */
using UnityEngine;
using EasyMobile;

/// <summary>
/// The one persistent in-app purchase handler. Products are named by the last part of the ids the
/// shop and the packs pass. The SystemPack screen registers itself so a completed pack purchase
/// reaches it.
/// </summary>
public class InappController : MonoBehaviour
{
    public static InappController singleton;
    /// <summary>
    /// Set by the SystemPack screen. While it is null, completed pack purchases give nothing here.
    /// </summary>
    public SystemPack SystemPack;

    void Awake()
    {
        if (singleton != null && singleton != this)
        {
            Destroy(gameObject);
            return;
        }
        singleton = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Paired with OnDisable, so a disabled or destroyed instance stops receiving purchase events.
    /// </summary>
    void OnEnable()
    {
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
    }

    void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    /// <summary>
    /// Takes the text after the last dot, so "a.b.80diamonds" becomes "80diamonds". An id with no
    /// dot is used whole, because LastIndexOf returns -1 and the substring starts at 0.
    /// </summary>
    public static IAPProduct GetProductById(string id)
    {
        return InAppPurchasing.GetIAPProductByName(id.Substring(id.LastIndexOf('.') + 1));
    }

    public static void Buy80()
    {
        // Each name passed here has to match a case in PurchaseCompletedHandler, which credits the
        // purchase by product name.
        InAppPurchasing.Purchase("80diamonds");
    }

    public static void Buy400()
    {
        InAppPurchasing.Purchase("400diamonds");
    }

    public static void Buy800()
    {
        InAppPurchasing.Purchase("800diamonds");
    }

    public static void Buy1600()
    {
        InAppPurchasing.Purchase("1600diamonds");
    }

    public static void Buy4000()
    {
        InAppPurchasing.Purchase("4000diamonds");
    }

    public static void BuyDiamondPackage()
    {
        InAppPurchasing.Purchase("diamondpack");
    }

    public static void BuyGoldPackage()
    {
        InAppPurchasing.Purchase("goldpack");
    }

    public static void BuyHealth()
    {
        InAppPurchasing.Purchase("health");
    }

    public static void BuyUnitPackage()
    {
        InAppPurchasing.Purchase("unitpack");
    }

    public static void BuyHeroPackage()
    {
        InAppPurchasing.Purchase("heropack");
    }

    void PurchaseCompletedHandler(IAPProduct product)
    {
        // Leaves every purchase to the persistent instance, so a second subscribed instance cannot
        // credit it again.
        if (singleton != this || product == null)
            return;
        // Product names not listed in this switch are ignored.
        switch (product.Name)
        {
            case "80diamonds":
                GameManager.totalGem += 80;
                break;
            case "400diamonds":
                GameManager.totalGem += 400;
                break;
            case "800diamonds":
                GameManager.totalGem += 800;
                break;
            case "1600diamonds":
                GameManager.totalGem += 1600;
                break;
            case "4000diamonds":
                GameManager.totalGem += 4000;
                break;
            case "diamondpack":
                if (SystemPack != null)
                    SystemPack.BuySuccessGem();
                break;
            case "goldpack":
                if (SystemPack != null)
                    SystemPack.BuySuccessGold();
                break;
            case "health":
                if (SystemPack != null)
                    SystemPack.BuySuccessHp();
                break;
            case "unitpack":
                if (SystemPack != null)
                    SystemPack.BuySuccessUnit7();
                break;
            case "heropack":
                if (SystemPack != null)
                    SystemPack.BuySuccessHero3();
                break;
        }
    }

    void PurchaseFailedHandler(IAPProduct product, string failureReason)
    {
        // Only logs the failure; no player value changes.
        Debug.Log("Purchase failed: " + (product != null ? product.Name : "") + " " + failureReason);
    }
}

/*
 * Fills a promo pack's two description labels with localized item names and fixed amounts chosen
 * by idPack, once in Start. Pack 4 sets only the first label, and any id outside 0 to 4 leaves
 * both labels as they are. The price labels are not written here.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class SetValuePack : MonoBehaviour
{

    public int idPack;
    public Text textDesOne, textDesTwo, textPriceSale, textPrice;

    // Start is called before the first frame update
    void Start()
    {
        SetTextValuePack();
    }

    void SetTextValuePack()
    {
        // Currency packs put the amount before the name, while item packs append "xN" after it.
        switch (idPack)
        {
            case 0:
                textDesOne.text = "300 " + ScriptLocalization.Get("UIText/Main_UI_Gem", true);
                textDesTwo.text = "200 " + ScriptLocalization.Get("UIText/Main_UI_Gem", true);
                break;
            case 1:
                textDesOne.text = "60000 " + ScriptLocalization.Get("UIText/Main_UI_Coin", true);
                textDesTwo.text = "20000 " + ScriptLocalization.Get("UIText/Main_UI_Coin", true);
                break;
            case 2:
                textDesOne.text = ScriptLocalization.Get("UIText/Shop_HealthPotion", true) + " x6";
                textDesTwo.text = ScriptLocalization.Get("UIText/Shop_ManaPotion", true) + " x6 " +
                ScriptLocalization.Get("UIText/Shop_SkillSpecial", true) + " x6";
                break;
            case 3:
                textDesOne.text = ScriptLocalization.Get("UIText/Shop_HealthPotion", true) + " x2";
                textDesTwo.text = ScriptLocalization.Get("UIText/Main_UI_Coin", true) + " x30000";
                break;
            case 4:
                textDesOne.text = ScriptLocalization.Get("UIText/Main_UI_Coin", true) + " x80000";
                break;
            default:
                break;
        }
    }
}

/*
 * Confirms buying one more battle unit slot with gems. The price depends on
 * GameManager.maxUnitBattle and is recomputed each time the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class NotificeBuyNumberUnit : MonoBehaviour
{
    public PickUnit _pickUnit;
    public WindowStage _windowStage;
    public Text textPrice;
    private int price;
    private void OnEnable()
    {
        // A current maximum of 2 costs 100 gems; every other value costs 200.
        if(GameManager.maxUnitBattle == 2)
        {
            price = 100;
        }
        else
        {
            price = 200;
        }
        textPrice.text = "Purchase with " + price;
    }
    public void OnclickNo()
    {
        AudioController.Instance.SoundBtnAll();
        gameObject.SetActive(false);
    }
    public void OnclickOK()
    {
        AudioController.Instance.SoundBtnAll();
        // On success, gems are deducted, the MissionDaily event is fired with the spent amount,
        // and PickUnit is told about the purchase. Otherwise notification 0 is shown; either way
        // the panel closes.
        if (GameManager.totalGem >= price)
        {
            GameManager.totalGem -= price;
            EventManager.TriggerEvent("MissionDaily", 3, price, null);
            _pickUnit.BuySuccess();

        }
        else
        {
            GameManager.ShowNotification(0, _windowStage.pointMid);
        }
        gameObject.SetActive(false);
    }
}

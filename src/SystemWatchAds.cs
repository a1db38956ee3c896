/*
 * Gift popup that shows the single bonus matching GameManager.BonusGift. Watching starts an ad and
 * hides the main screen's gift; either button destroys the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class SystemWatchAds : MonoBehaviour
{
    public GameObject[] bonus;
    public Transform pointParent;
    public MainController _main;
    void Start()
    {        
        SetReward();
    }  
    void SetReward()
    {
        for (int i = 0; i < bonus.Length; i++)
        {
            // If BonusGift matches no index, every bonus object stays hidden.
            if(i == GameManager.BonusGift)
            {
                bonus[i].SetActive(true);
            }
            else
            {
                bonus[i].SetActive(false);
            }
        }
    }
    public void OnclickCancel()
    {
        AudioController.Instance.SoundBtnAll();
        Destroy(gameObject);
    }
    public void OnclickWatch()
    {
        AudioController.Instance.SoundBtnAll();
        // The popup closes right after the ad call; a missing _main reference only skips the gift
        // hiding.
        AdsVideoController.ShowAds();
        if(_main != null)
        {
            _main.HideGift();
        }
        Destroy(gameObject);
    }
}

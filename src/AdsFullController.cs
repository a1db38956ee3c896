/*
 * Awake adds one to the shared GameManager.countAds for each instance once key_stage reaches 4.
 * CheckshowAdsFull then reads that count to choose between a rating prompt and a full-screen ad.
 */
using UnityEngine;

public class AdsFullController : MonoBehaviour
{
    void Awake()
    {
        if(GameManager.key_stage >= 4)
        {
            GameManager.countAds = GameManager.countAds + 1;
        }
    }

    public void CheckshowAdsFull()
    {
        if(GameManager.countAds >= 0)
        {
            // With key_rate at 0, a count of 14 shows the rate prompt and returns, so no ad
            // appears even though 14 is even.
            if(GameManager.countAds % 7 == 0 && GameManager.key_stage >= 4 && GameManager.key_rate == 0)
            {
                Debug.Log("Rate");
                RateManager.ShowPrompt();
                return;
            }
            
            if(GameManager.key_stage >= 4 && GameManager.countAds % 2 == 0)
            {
                Debug.Log("Ads Full");
                AdsVideoController.ShowAdFull();
            }
        }
    }
}

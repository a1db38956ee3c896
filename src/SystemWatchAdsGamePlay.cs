/*
 * Offer panel for an in-game rewarded video. Start picks a random reward id and shows its sprite.
 * It then shows either the watch and cancel buttons or only a close button, depending on whether a
 * rewarded ad is ready. Watch passes the reward id to AdsVideoController.ShowAdsGamePlay and
 * removes the panel; cancel also restores Time.timeScale to 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SystemWatchAdsGamePlay : MonoBehaviour
{
    [SerializeField]
    private GameObject txtAdsReady;
    [SerializeField]
    private GameObject txtAdsNoReady;
    [SerializeField]
    private GameObject btnWatch;
    [SerializeField]
    private GameObject btnCancel;
    [SerializeField]
    private GameObject btnClose;
    /// <summary>
    /// Filled only once, by SetReward from Start.
    /// </summary>
    List<int> listBonus = new List<int>();
    int idBonus;
    public Image imageBonus;
    public Sprite[] spriteBonus;

    void Start()
    {
        SetReward();
        if (AdsVideoController.IsRewardedAdReady())
        {
            txtAdsReady.SetActive(true);
            txtAdsNoReady.SetActive(false);
            btnWatch.SetActive(true);
            btnCancel.SetActive(true);
            btnClose.SetActive(false);
        }
        else
        {
            txtAdsReady.SetActive(false);
            txtAdsNoReady.SetActive(true);
            btnWatch.SetActive(false);
            btnCancel.SetActive(false);
            btnClose.SetActive(true);
        }
    }
    /// <summary>
    /// Candidates are the swords above the current one (ids 0–4 for swords 1–5) and the guns above
    /// the current one (ids 5–9 for guns 1–5), as UIGamePlay.WatchVideoSuccess reads them. With
    /// everything owned it falls back to id 10 or 11, so spriteBonus needs at least 12 entries.
    /// </summary>
    void SetReward()
    {
        int idStartSword = GameManager.idSword;
        int idStartGun = GameManager.idGun + 5;
        // Worked: idSword 3 and idGun 4 give the candidates 3, 4 and 9.
        for (int i = idStartSword; i < 5; i++)
        {
            listBonus.Add(i);
        }
        for (int i = idStartGun; i < 10; i++)
        {
            listBonus.Add(i);
        }
        if (listBonus.Count > 0)
        {
            idBonus = listBonus[Random.Range(0, listBonus.Count)];
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so this yields only 10 or 11.
            idBonus = Random.Range(10,12);
        }
        imageBonus.sprite = spriteBonus[idBonus];
        imageBonus.SetNativeSize();
    }

    public void OnclickCancel()
    {
        AudioController.Instance.SoundBtnAll();
        Time.timeScale = 1;
        Destroy(this.gameObject);
    }

    public void OnclickWatch()
    {
        AudioController.Instance.SoundBtnAll();
        AdsVideoController.ShowAdsGamePlay(idBonus);
        Destroy(this.gameObject);
    }
}

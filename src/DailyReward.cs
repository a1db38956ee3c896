/*
 * Shows the daily reward board. On start it scales the board in, labels each day, ticks collected
 * days and moves a highlight to the next uncollected day. It reads and writes
 * GameManager.BonusDailyRewards, where an entry of 1 makes a day collectable and 2 marks it
 * collected. A collect click grants the highlighted day's reward, sets its entry to 2, then
 * recomputes the highlight and ticks.
 */
using DG.Tweening;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

public class DailyReward : MonoBehaviour
{
    /// <summary>
    /// Index of the highlighted day: the count of entries equal to 2, set by SetSelected and read
    /// by the collect path.
    /// </summary>
    int idCollect;

    public Transform board;
    public Transform Selected;

    /// <summary>
    /// Indexed in step with BonusDailyRewards, so this array and Ticked need at least as many
    /// elements.
    /// </summary>
    public Transform[] boxBonus;

    public GameObject btnCollect;
    public GameObject[] Ticked;
    public Text[] textDay;



    void Start()
    {
        // Starts at 30% size and grows linearly to full size over half a second; OnclickClose
        // reverses this.
        board.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        board.DOScale(1f, 0.5f).SetEase(Ease.Linear);

        SetBoxBonus();

        SetSelected();

        SetTextDay();
    }

    void SetTextDay()
    {
        for (int i = 0; i < textDay.Length; i++)
        {
            textDay[i].text = ScriptLocalization.Get("UIText/Main_UI_Day") + " " + (i + 1);
        }
    }

    public void OnclickClose()
    {
        AudioController.Instance.SoundBtnAll();

        // The board is destroyed only after the 0.25 s shrink finishes, so the tween plays out
        // first.
        board.DOScale(0.3f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }

    public void OnclickCollect()
    {
        AudioController.Instance.SoundBtnAll();

        // Only a day whose entry is 1 pays out, which also ignores repeat clicks on a day already
        // marked 2.
        if (GameManager.BonusDailyRewards[idCollect] == 1)
        {
            // SetReceive must run before SetSelected, because it reads idCollect and SetSelected
            // then moves it to the next day.
            SetReceive();
            GameManager.BonusDailyRewards[idCollect] = 2;
            SetSelected();
            SetBoxBonus();
        }
    }

    /// <summary>
    /// Grants the reward tied to idCollect: coins or gems are added, weapon levels rise by one up
    /// to 10 and the hero level up to 20. An index outside 0 to 14 grants nothing.
    /// </summary>
    void SetReceive()
    {
        switch (idCollect)
        {
            case 0:
                GameManager.totalCoin += 2000;
                break;
            case 1:
                if (GameManager.levelWeapon[8] < 10)
                    GameManager.levelWeapon[8]++;
                break;
            case 2:
                GameManager.totalGem += 50;
                break;
            case 3:
                GameManager.totalCoin += 8000;
                break;
            case 4:
                if (GameManager.levelWeapon[2] < 10)
                    GameManager.levelWeapon[2]++;
                break;
            case 5:
                GameManager.totalGem += 100;
                break;
            case 6:
                GameManager.totalCoin += 15000;
                break;
            case 7:
                GameManager.totalGem += 150;
                break;
            case 8:
                if (GameManager.levelWeapon[3] < 10)
                    GameManager.levelWeapon[3]++;
                break;
            case 9:
                GameManager.totalCoin += 25000;
                break;
            case 10:
                GameManager.totalGem += 200;
                break;
            case 11:
                if (GameManager.levelWeapon[9] < 10)
                    GameManager.levelWeapon[9]++;
                break;
            case 12:
                GameManager.totalCoin += 40000;
                break;
            case 13:
                GameManager.totalGem += 250;
                break;
            case 14:
                if (GameManager.levelHero[1] < 20)
                    GameManager.levelHero[1]++;
                break;
        }
    }

    void SetBoxBonus()
    {
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 0)
            {
                Ticked[i].SetActive(false);
            }
            else if (GameManager.BonusDailyRewards[i] == 1)
            {
                Ticked[i].SetActive(false);
            }
            else
            {
                Ticked[i].SetActive(true);
            }
        }
    }

    void SetSelected()
    {
        idCollect = 0;

        // With entries [2, 2, 1, 0], idCollect becomes 2, so the highlight sits on the third box.
        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] == 2)
            {
                idCollect++;
            }
        }

        if (idCollect < GameManager.BonusDailyRewards.Length)
        {
            Selected.gameObject.SetActive(true);
            Selected.SetParent(boxBonus[idCollect]);
            Selected.localPosition = Vector3.zero;
            Selected.localScale = Vector3.one;
            Selected.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 3f);

            // checkNumberBox counts entries of 1 or more; for [2, 2, 1, 0] it returns 3, so 2 < 3
            // and the collect button shows.
            if (idCollect < checkNumberBox())
            {
                btnCollect.SetActive(true);
            }
            else
            {
                btnCollect.SetActive(false);
            }
        }
        else
        {
            Selected.gameObject.SetActive(false);
            btnCollect.SetActive(false);
        }
    }

    int checkNumberBox()
    {
        int number = 0;

        for (int i = 0; i < GameManager.BonusDailyRewards.Length; i++)
        {
            if (GameManager.BonusDailyRewards[i] >= 1)
            {
                number++;
            }
        }

        return number;
    }
}

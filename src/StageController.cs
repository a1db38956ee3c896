/*
 * Styles one stage button from saved progress. Stages beyond key_stage show a lock and ignore
 * clicks. Others show a boss or normal sprite, stars and a label, and the furthest unlocked stage
 * gets an effect. A click sets GameManager.stage and asks SelectMapController to open the stage
 * window.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class StageController : MonoBehaviour {
    public int idStage;
    private int keyStage;
    public Sprite spriteLock, spriteLight, spriteBoss, starGray, starLight;
    public GameObject Stars, Eff, ImageBoss;
    public Text textStage;
    public Image[] starStages;
    public SelectMapController _selectMap;

    void Start()
    {
        SetStage();
    }
    public void OnclickMySelf()
    {
        AudioController.Instance.SoundBtnAll();
        GameManager.stage = idStage;
        _selectMap.ShowInfoStage();
    }

    public void SetStage()
    {
        keyStage = GameManager.key_stage;
        Image image = GetComponent<Image>();
        if (idStage > keyStage)
        {
            image.sprite = spriteLock;
            // Turning off raycasts stops a locked stage from receiving clicks.
            image.raycastTarget = false;
            Stars.SetActive(false);
            textStage.gameObject.SetActive(false);
            if (ImageBoss != null)
            {
                ImageBoss.SetActive(false);
            }
        }
        else
        {
            // Every fifth stage is a boss: idStage 4, 9, 14 and so on.
            if ((idStage + 1) % 5 == 0)
            {
                image.sprite = spriteBoss;
            }
            else
            {
                image.sprite = spriteLight;
            }
            checkStars();
            textStage.gameObject.SetActive(true);
            // Label is chapter-stage, both 1-based. idStage 37 gives "3-8".
            textStage.text =( idStage /15 + 1) +"-" + (idStage%15 + 1);
            if (ImageBoss != null)
            {
                ImageBoss.SetActive(true);
            }
            if (idStage == keyStage)
            {
                InstanceEff();
            }
        }
        // Resizes the button to whichever sprite was just chosen.
        image.SetNativeSize();
    }

    void InstanceEff()
    {
        GameObject temp = Instantiate(Eff, transform);
        temp.transform.localScale = Vector3.one;
        temp.GetComponent<RectTransform>().anchoredPosition = new Vector2(0,25);
    }

    void checkStars()
    {
        Stars.SetActive(true);
        for (int i = 0; i < starStages.Length; i++)
        {
            // key_star[idStage] lit stars come first. A value of 2 lights two and grays the rest.
            if (i < GameManager.key_star[idStage])
            {
                starStages[i].sprite = starLight;
            }
            else
            {
                starStages[i].sprite = starGray;
            }
        }
    }
}

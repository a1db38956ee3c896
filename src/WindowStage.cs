/*
 * Stage info window. It slides its board in, shows the stage title and enemy icons for
 * GameManager.stage, switches between the info panel and the PickUnit panel, and starts battle
 * through the Loading scene. When the slide ends during tutorial step 0 or 5, a hand points at the
 * continue button. The later steps, unit 1 and battle, are public methods for the tutorial object
 * that is handed this window.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WindowStage : MonoBehaviour {
    public Transform pointMid, btnContinue, btnUnit1,btnBattle, pointParentUnit;
    public GameObject pickUnit,InfoStage;
    private GameObject tu;
    public RectTransform board;
    public Text textStage;
    public Image[] IconEnemies;
    public GameObject[] bgEnemies;
    public PickUnit _pickUnit;
    private int crrStage;

    void Start()
    {
        crrStage = GameManager.stage;
        // Stages from 75 up use the world space title, and lower ones show a 1-based number, so
        // stage 12 reads as 13.
        if (crrStage < 75)
            textStage.text = I2.Loc.ScriptLocalization.Get("UIText/SelectMap_Stage") + " " + (crrStage+1);
        else
            textStage.text = I2.Loc.ScriptLocalization.Get("UIText/SelectMap_WorldSpace");

        board.DOAnchorPosX(0, 0.25f).SetEase(Ease.Linear).OnComplete(ProgressTutorial);
        SetEnemies();
    }

    void ProgressTutorial() {
        if (GameManager.Tutorial == 0)
        {
            TutorialContinue();
            // Clearing slot 0 lets the tutorial's pick of unit 0 add it, because picking a unit
            // already in the lineup removes it.
            GameManager.unitBattle[0] = -1;
        }
        else if(GameManager.Tutorial == 5)
        {
            TutorialContinue();
        }
    }
    void TutorialContinue() {
        ShowTutorial(btnContinue);
    }

    public void AfterTutorialContinue()
    {
        ShowTutorial(btnUnit1);
    }
    public void AfterTutorialPickUnit()
    {
        // Returns the unit button from the tutorial overlay to its panel before the battle step.
        btnUnit1.transform.SetParent(pointParentUnit);
        ShowTutorial(btnBattle);
    }

    public void OnclickPickUnit()
    {
        AudioController.Instance.SoundBtnAll();
        // Goes through PickUnit's toggle, so a second click removes unit 0.
        _pickUnit.OnclickUnit(0);
    }

    void ShowTutorial(Transform btn)
    {
       tu =Instantiate( Resources.Load("Tutorial")) as GameObject;
        tu.GetComponent<TutorialController>().WindowStageTut(this);
        Transform tranTu = tu.transform;
        tranTu.SetParent(pointMid);
        tranTu.localScale = Vector3.one;
        tranTu.position = btn.position;
        btn.SetParent(tu.transform);
        btn.SetSiblingIndex(1);
        btn.localScale = Vector3.one;
        btn.GetComponent<Button>().onClick.AddListener(() => tu.GetComponent<TutorialController>().OnclickHandTutorial());
    }

    void SetEnemies() {
        // One slot per enemy id in DataEnemy[crrStage], with the icon from "IconEnemies/<id>".
        // Extra slots are hidden.
        for (int i = 0; i < bgEnemies.Length; i++)
        {
            if (i < GameManager.DataEnemy[crrStage].Length)
            {
                bgEnemies[i].SetActive(true);
                IconEnemies[i].sprite = Resources.Load<Sprite>("IconEnemies/" + GameManager.DataEnemy[crrStage][i]);
                IconEnemies[i].SetNativeSize();
            }
            else
            {
                bgEnemies[i].SetActive(false);
            }
        }
    }

    public void OnclickContinue()
    {
        AudioController.Instance.SoundBtnAll();
        pickUnit.SetActive(true);
        InfoStage.SetActive(false);
    }
    public void OnclickBackInfo()
    {
        AudioController.Instance.SoundBtnAll();
        pickUnit.SetActive(false);
        InfoStage.SetActive(true);
    }
    public void OnclickBattle()
    {
        AudioController.Instance.SoundBtnAll();
        // The Loading scene is entered with indexLoading set to 1.
        GameManager.indexLoading = 1;
        SceneManager.LoadScene("Loading");
    }
    public void OnclickBack()
    {
        AudioController.Instance.SoundBtnAll();
        // The board slides left off screen, and the window is destroyed only once the tween
        // completes.
        board.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
}

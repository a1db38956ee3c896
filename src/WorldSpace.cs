/*
 * World space window. A world unlocks when its index is at most key_stage/15, and its button works
 * only if it is unlocked and its fightingWorldSpace entry is 0. Clicking one sets
 * GameManager.stage and opens the stage window through SelectMapController.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class WorldSpace : MonoBehaviour {
    public RectTransform board;
    public GameObject[] lockWorldSpace, bgFightWorldSpace;
    public Button[] buttonWorldSpace;
    public SelectMapController _selectMap;
    /// <summary>
    /// 1 marks a world as unlocked and 0 as locked, filled in by SetWorldSpace.
    /// </summary>
    private int[] isUnlock = new int[5];

    void Start()
    {
        board.DOAnchorPosX(0, 0.25f).SetEase(Ease.Linear);
        SetWorldSpace();
    }

    public void OnclickBack()
    {
        AudioController.Instance.SoundBtnAll();
        board.DOAnchorPosX(-2000f, 0.25f).SetEase(Ease.Linear).OnComplete(DestroyObject);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }


    void SetWorldSpace()
    {
        // For example, key_stage 31 gives 2, so worlds 0–2 unlock.
        int crrMap = GameManager.key_stage / 15;
        for (int i = 0; i < isUnlock.Length; i++)
        {
            if (i <= crrMap)
            {
                isUnlock[i] = 1;
                lockWorldSpace[i].SetActive(false);
            }
            else
            {
                isUnlock[i] = 0;
                lockWorldSpace[i].SetActive(true);
            }
        }
        //check world nao chua bi tieu diet
        for (int i = 0; i < buttonWorldSpace.Length; i++)
        {
            if (isUnlock[i] == 1 && GameManager.fightingWorldSpace[i] == 0)
            {
                bgFightWorldSpace[i].SetActive(true);
                buttonWorldSpace[i].interactable = true;
            }
            else
            {
                bgFightWorldSpace[i].SetActive(false);
                buttonWorldSpace[i].interactable = false;
            }
        }
    }

    public void OnclickWorldSpace(int idStage)
    {
        AudioController.Instance.SoundBtnAll();
        // The id comes from the button, and WindowStage titles stages from 75 up as world space.
        GameManager.stage = idStage;
        _selectMap.ShowInfoStage();
    }
}

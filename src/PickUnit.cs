/*
 * Builds the battle lineup in GameManager.unitBattle, where -1 marks an empty slot. Clicking a
 * unit toggles it. A picked unit is removed, and an unpicked one fills the first empty slot below
 * maxUnitBattle or replaces the last allowed slot when full. After each change SetAnimAndPosAnim
 * packs the lineup to the front, shows a Spine skeleton for each occupied slot and pops the picked
 * icons.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Spine;
using Spine.Unity;

public class PickUnit : MonoBehaviour
{
    /// <summary>
    /// Lock3 and Lock4 cover the third and fourth lineup slots until maxUnitBattle reaches 3 and 4.
    /// </summary>
    public GameObject Lock3, Lock4,Noti;
    /// <summary>
    /// LockUnit, btnUnit and iconPicked are indexed by unit id, while skeletonHr is indexed by
    /// lineup slot.
    /// </summary>
    public GameObject[] LockUnit, iconPicked;
    public Button[] btnUnit;
    public SkeletonAnimation[] skeletonHr;
    private List<int> listTamHero = new List<int>();
    private void Start()
    {
        SetLockUnitStart();
        SetCountBattle();
        SetSkeletonStart();
    }

    private void OnEnable()
    {
        SetAnimAndPosAnim();
    }

    /// <summary>
    /// A unit with levelUnit above 0 is clickable, and 0 or less shows its lock.
    /// </summary>
    void SetLockUnitStart()
    {
        for (int i = 0; i < LockUnit.Length; i++)
        {
            if (GameManager.levelUnit[i] > 0)
            {
                btnUnit[i].interactable = true;
                LockUnit[i].SetActive(false);
            }
            else
            {
                btnUnit[i].interactable = false;
                LockUnit[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Locks are only hidden here, never shown again.
    /// </summary>
    private void SetCountBattle()
    {
        if (GameManager.maxUnitBattle >= 3)
        {
            Lock3.SetActive(false);
        }
        if (GameManager.maxUnitBattle >= 4)
        {
            Lock4.SetActive(false);
        }
    }

    public void OnclickBuyNumberMax()
    {
        AudioController.Instance.SoundBtnAll();
        Noti.SetActive(true);
    }

    public void BuySuccess()
    {
        // For example, raising maxUnitBattle from 2 to 3 hides Lock3.
        GameManager.maxUnitBattle++;
        SetCountBattle();
    }

    public void OnclickUnit(int idUnit)
    {
        AudioController.Instance.SoundBtnAll();
        // checkListBattle also clears the unit if it is found, so the else branch only redraws,
        // and a second click deselects.
        if (!checkListBattle(idUnit))
        {
            // Only the first maxUnitBattle slots are searched for an empty one.
            if (checkNumberUnitBattle() < GameManager.maxUnitBattle)
            {
                //chua du roi
                for (int i = 0; i < GameManager.maxUnitBattle; i++)
                {
                    if (GameManager.unitBattle[i] == -1)
                    {
                        GameManager.unitBattle[i] = idUnit;
                        SetAnimAndPosAnim();
                        break;
                    }

                }
            }
            else
            {
                // When full, the last allowed slot is replaced. With max 3 and [2,5,7], clicking 4
                // gives [2,5,4].
                GameManager.unitBattle[GameManager.maxUnitBattle - 1] = idUnit;
                SetAnimAndPosAnim();
            }
        }
        else
        {
            SetAnimAndPosAnim();
        }

    }
    /// <summary>
    /// Returns true only when the id is present, and clears the first matching slot as a side
    /// effect.
    /// </summary>
    bool checkListBattle(int idUnit)
    {
        bool flag = false;
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (idUnit == GameManager.unitBattle[i])
            {
                GameManager.unitBattle[i] = -1;
                flag = true;
                break;
            }
        }
        return flag;
    }

    public void SetAnimAndPosAnim()
    {
        // Packing runs first so SetPosAnim and SetIconPicked read the final slot order.
        CheckLeader();
        SetPosAnim();
        SetIconPicked();
    }

    void SetPosAnim()
    {
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (GameManager.unitBattle[i] != -1)
            {
                skeletonHr[i].gameObject.SetActive(true);
                SetSkeleton(GameManager.unitBattle[i], i);
            }
            else
            {
                skeletonHr[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Moves occupied entries to the front in order and fills the rest with -1: [-1,3,-1,5] becomes
    /// [3,5,-1,-1].
    /// </summary>
    void CheckLeader()
    {
        listTamHero.Clear();
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (GameManager.unitBattle[i] != -1)
            {
                listTamHero.Add(GameManager.unitBattle[i]);
            }
        }

        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (i < listTamHero.Count)
            {
                GameManager.unitBattle[i] = listTamHero[i];
            }
            else
            {
                GameManager.unitBattle[i] = -1;
            }
        }
    }

    void SetIconPicked()
    {
        for (int i = 0; i < iconPicked.Length; i++)
        {
            // Every icon is hidden first, then each picked unit's icon is shown again and scaled
            // from 0.1 to 1 over 0.75s, so each refresh replays the pop.
            iconPicked[i].SetActive(false);
        }
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (GameManager.unitBattle[i] != -1)
            {
                iconPicked[GameManager.unitBattle[i]].SetActive(true);
                Transform tran = iconPicked[GameManager.unitBattle[i]].transform;
                tran.localScale = new Vector3(0.1f, 0.1f, 0.1f);
                tran.DOScale(1f, 0.75f).SetEase(Ease.OutBack);
            }
        }
    }

    /// <summary>
    /// Unlike SetPosAnim, this does not activate skeletons for occupied slots, only hides empty
    /// ones.
    /// </summary>
    public void SetSkeletonStart()
    {
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (GameManager.unitBattle[i] != -1)
            {
                SetSkeleton(GameManager.unitBattle[i], i);
            }
            else
            {
                skeletonHr[i].gameObject.SetActive(false);
            }
        }
    }


    public void SetSkeleton(int id, int slot)
    {
        // The asset is loaded from Resources at "SkeletonUnit/<id>". Reset rebuilds the skeleton
        // from it before "stand" loops on track 0.
        skeletonHr[slot].skeletonDataAsset = Resources.Load("SkeletonUnit/" + id) as SkeletonDataAsset;
        skeletonHr[slot].Reset();
        skeletonHr[slot].state.SetAnimation(0, "stand", true);
    }


    /// <summary>
    /// Counts every non -1 entry in the whole array, not just the first maxUnitBattle slots.
    /// </summary>
    int checkNumberUnitBattle()
    {
        int number = 0;
        for (int i = 0; i < GameManager.unitBattle.Length; i++)
        {
            if (GameManager.unitBattle[i] != -1)
            {
                number++;
            }
        }
        return number;
    }
}

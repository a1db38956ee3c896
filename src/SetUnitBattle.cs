/*
 * Drives one unit card in the battle bar. The slot typeCard maps through GameManager.unitBattle to
 * a unit type, or to -1 when empty. Clicking spawns up to that type's batch size of units at a
 * fixed point, registers them in GameManager.Allies and starts a cooldown overlay. The live count
 * against the cap is redrawn every frame from GameManager.numberUnitBattle and numberMaxUnit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SetUnitBattle : MonoBehaviour
{
    public int typeCard;
    public Image iconUnit;
    public Image Layermask;
    public Text textCount;
    public GameObject lockUnit;

    /// <summary>
    /// Indexed by unit type (0–6), not by slot: seconds of cooldown after a click.
    /// </summary>
    private float[] timeCooldown =
    {   10f,
        15f,
        15f,
        15f,
        20f,
        25f,
        30f
    };

    /// <summary>
    /// Indexed by unit type: how many units one click tries to spawn.
    /// </summary>
    private int[] maxCanOut =
    {   1,
        3,
        1,
        2,
        1,
        1,
        1
    };

    private float timecd;
    private float maxTimecd;

    private Button _btn;

    private void Awake()
    {
        _btn = GetComponent<Button>();
        SetIconUnit();
    }

    public void SetIconUnit()
    {
        // Slots at or beyond maxUnitBattle are shown locked; unlocked slots holding -1 show as
        // empty and cannot be clicked.
        if (typeCard < GameManager.maxUnitBattle)
        {
            lockUnit.SetActive(false);
            if (GameManager.unitBattle[typeCard] != -1)
            {
                // maxTimecd is set only here, so the cooldown length follows the unit assigned
                // when the icon was last refreshed.
                maxTimecd = timeCooldown[GameManager.unitBattle[typeCard]];

                iconUnit.gameObject.SetActive(true);
                textCount.gameObject.SetActive(true);
                _btn.interactable = true;

                iconUnit.sprite = Resources.Load<Sprite>("IconUnit/" + GameManager.unitBattle[typeCard]);
                iconUnit.SetNativeSize();
            }
            else
            {
                iconUnit.gameObject.SetActive(false);
                textCount.gameObject.SetActive(false);
                _btn.interactable = false;
            }
        }
        else
        {
            lockUnit.SetActive(true);
            iconUnit.gameObject.SetActive(false);
            textCount.gameObject.SetActive(false);
            _btn.interactable = false;
        }
    }

    private void Update()
    {
        if (GameManager.unitBattle[typeCard] != -1)
        {
            textCount.text = GameManager.numberUnitBattle[GameManager.unitBattle[typeCard]] + "/" + GameManager.numberMaxUnit[GameManager.unitBattle[typeCard]];
        }
    }

    public void OnclickCard()
    {
        AudioController.Instance.SoundBtnAll();
        StartCoroutine(InstanceUnit());
    }

    IEnumerator InstanceUnit()
    {
        // The cooldown and the daily-mission event happen only when at least one unit can still be
        // added; a click at the cap spawns nothing and starts no cooldown.
        if (GameManager.numberUnitBattle[GameManager.unitBattle[typeCard]] < GameManager.numberMaxUnit[GameManager.unitBattle[typeCard]])
        {
            EventManager.TriggerEvent("MissionDaily", 4, 1, null);
            timecd = maxTimecd;
            LayerMask1Run();
        }

        // The cap is rechecked before every spawn, so a batch can be cut short. Example: type 1
        // with batch size 3, cap 5 and 4 alive spawns one unit, and the other two steps only wait
        // 0.1 s.
        for (int i = 0; i < maxCanOut[GameManager.unitBattle[typeCard]]; i++)
        {
            if (GameManager.numberUnitBattle[GameManager.unitBattle[typeCard]] < GameManager.numberMaxUnit[GameManager.unitBattle[typeCard]])
            {
                // Every unit appears at (-6.5, -1.8). Adding it to GameManager.Allies is what
                // makes it a target for the enemies' KillAllies calls.
                GameObject unit = Instantiate(Resources.Load("Unit/" + GameManager.unitBattle[typeCard]), new Vector3(-6.5f, -1.8f, 0), Quaternion.identity) as GameObject;
                GameManager.Allies.Add(unit);
                GameManager.numberUnitBattle[GameManager.unitBattle[typeCard]]++;
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Ticks every 0.1 s, taking 0.1 off timecd and shrinking the overlay fill. The button stays
    /// disabled while timecd &gt;= 0, so a 15 s cooldown runs about 150 ticks.
    /// </summary>
    private void LayerMask1Run()
    {
        timecd -= 0.1f;
        if (timecd >= 0)
        {
            _btn.interactable = false;
            Layermask.gameObject.SetActive(true);
            Layermask.fillAmount = timecd / maxTimecd;
            this.Invoke("LayerMask1Run", 0.1f);
        }
        else
        {
            Layermask.gameObject.SetActive(false);
            _btn.interactable = true;
            this.CancelInvoke("LayerMask1Run");
        }
    }
}

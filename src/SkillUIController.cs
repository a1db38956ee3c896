/*
 * Drives the cooldown display of the hero's skill buttons and of the master skill and summon
 * buttons. Each Cooldown entry point shows a dark overlay Image, then runs two timers side by
 * side. A coroutine disables the button for a fixed wait, and a self-rescheduling Invoke loop
 * shrinks the overlay's fill every 0.1 s until its counter drops below zero. Each counter field is
 * shared only between one entry point and its loop. Start loads the skill icons, locks master
 * skills 2 and 3 by hero level, and puts the summon button on cooldown straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillUIController : MonoBehaviour
{
    public Image[] IconSkill;
    public Button btnSkill1;
    public Button btnSkill2;
    public Button btnSkill1Master;
    public Button btnSkill2Master;
    public Button btnSkill3Master;
    public Button btnSummonMaster;
    public Image LayerSkill1;
    public Image LayerSkill2;
    public Image LayerSkill1Master;
    public Image LayerSkill2Master;
    public Image LayerSkill3Master;
    public Image LayerSummonMaster;
    public GameObject LockSkill2Master;
    public GameObject LockSkill3Master;
    private float countTimeSkill1;
    private float countTimeSkill2;
    private float countTimeSkill1Master;
    private float countTimeSkill2Master;
    private float countTimeSkill3Master;
    private float countTimeSummonMaster;
    [SerializeField]
    private float timeMaster = 60;

    void Start()
    {
        SetImageSkill();
        SetButtonMaster();
        CooldownSummonMaster();
    }

    private void SetButtonMaster()
    {
        // GameManager.levelHero index 1 gates master skill 2 and index 2 gates master skill 3; a
        // level of 0 keeps the lock object shown and the button disabled.
        if(GameManager.levelHero[1] > 0)
        {
            LockSkill2Master.SetActive(false);
            btnSkill2Master.interactable = true; ;
        }
        else
        {
            LockSkill2Master.SetActive(true);
            btnSkill2Master.interactable = false;
        }

        if (GameManager.levelHero[2] > 0)
        {
            LockSkill3Master.SetActive(false);
            btnSkill3Master.interactable = true; ;
        }
        else
        {
            LockSkill3Master.SetActive(true);
            btnSkill3Master.interactable = false;
        }
    }

    private void SetImageSkill()
    {
        for (int i = 0; i < IconSkill.Length; i++)
        {
            // Icon ids are offset by two per hero: with idHero 1, icon 0 loads "IconSkill/2" and
            // icon 1 loads "IconSkill/3".
            IconSkill[i].sprite = Resources.Load<Sprite>("IconSkill/" + (i + GameManager.idHero * 2));
            IconSkill[i].SetNativeSize();
        }
    }

    public void CooldownSkill1()
    {
        LayerSkill1.gameObject.SetActive(true);
        countTimeSkill1 = 20;
        // The first tick runs right away, so the fill starts at 19.9 / 20 = 0.995 rather than 1.
        LayerMask1Run();
        StartCoroutine(CoolDownSkill1());
    }
    public void CooldownSKill2()
    {
        LayerSkill2.gameObject.SetActive(true);
        countTimeSkill2 = 30;
        LayerMask2Run();
        StartCoroutine(CoolDownSkill2());
    }

    IEnumerator CoolDownSkill1()
    {
        btnSkill1.interactable = false;
        yield return new WaitForSeconds(20);
        btnSkill1.interactable = true;
    }
    IEnumerator CoolDownSkill2()
    {
        btnSkill2.interactable = false;
        yield return new WaitForSeconds(30);
        btnSkill2.interactable = true;
    }

    void LayerMask1Run()
    {
        // Subtracts before checking, so from 20 it takes about 200 ticks, roughly 20 s, to go
        // negative, matching the coroutine's 20 s wait; float steps of 0.1 may add or drop one
        // tick.
        countTimeSkill1 -= 0.1f;
        if (countTimeSkill1 >= 0)
        {
            LayerSkill1.fillAmount = countTimeSkill1 / 20;
            // Invoke looks the method up by name, so renaming this method stops the loop without a
            // compile error.
            Invoke("LayerMask1Run", 0.1f);
        }
        else
        {
            LayerSkill1.gameObject.SetActive(false);
            CancelInvoke("LayerMask1Run");
        }
    }
    void LayerMask2Run()
    {
        countTimeSkill2 -= 0.1f;
        if (countTimeSkill2 >= 0)
        {
            LayerSkill2.fillAmount = countTimeSkill2 / 30;
            Invoke("LayerMask2Run", 0.1f);
        }
        else
        {
            LayerSkill2.gameObject.SetActive(false);
            CancelInvoke("LayerMask2Run");
        }
    }
    public void CooldownSkill1Master()
    {
        LayerSkill1Master.gameObject.SetActive(true);
        countTimeSkill1Master = 20;
        LayerMask1RunMaster();
        StartCoroutine(CoolDownSkill1Master());
    }
    public void CooldownSKill2Master()
    {
        LayerSkill2Master.gameObject.SetActive(true);
        countTimeSkill2Master = 30;
        LayerMask2RunMaster();
        StartCoroutine(CoolDownSkill2Master());
    }
    public void CooldownSKill3Master()
    {
        LayerSkill3Master.gameObject.SetActive(true);
        // Master skill 3 has the longest wait, 40 s; the divisor in LayerMask3RunMaster has to
        // stay equal to it for the overlay to empty as the button unlocks.
        countTimeSkill3Master = 40;
        LayerMask3RunMaster();
        StartCoroutine(CoolDownSkill3Master());
    }
    IEnumerator CoolDownSkill1Master()
    {
        btnSkill1Master.interactable = false;
        yield return new WaitForSeconds(20);
        btnSkill1Master.interactable = true;
    }
    IEnumerator CoolDownSkill2Master()
    {
        btnSkill2Master.interactable = false;
        yield return new WaitForSeconds(30);
        btnSkill2Master.interactable = true;
    }
    IEnumerator CoolDownSkill3Master()
    {
        btnSkill3Master.interactable = false;
        yield return new WaitForSeconds(40);
        btnSkill3Master.interactable = true;
    }
    void LayerMask1RunMaster()
    {
        countTimeSkill1Master -= 0.1f;
        if (countTimeSkill1Master >= 0)
        {
            LayerSkill1Master.fillAmount = countTimeSkill1Master / 20;
            Invoke("LayerMask1RunMaster", 0.1f);
        }
        else
        {
            LayerSkill1Master.gameObject.SetActive(false);
            CancelInvoke("LayerMask1RunMaster");
        }
    }
    void LayerMask2RunMaster()
    {
        countTimeSkill2Master -= 0.1f;
        if (countTimeSkill2Master >= 0)
        {
            LayerSkill2Master.fillAmount = countTimeSkill2Master / 30;
            Invoke("LayerMask2RunMaster", 0.1f);
        }
        else
        {
            LayerSkill2Master.gameObject.SetActive(false);
            CancelInvoke("LayerMask2RunMaster");
        }
    }
    void LayerMask3RunMaster()
    {
        countTimeSkill3Master -= 0.1f;
        if (countTimeSkill3Master >= 0)
        {
            LayerSkill3Master.fillAmount = countTimeSkill3Master / 40;
            Invoke("LayerMask3RunMaster", 0.1f);
        }
        else
        {
            LayerSkill3Master.gameObject.SetActive(false);
            CancelInvoke("LayerMask3RunMaster");
        }
    }

    public void CooldownSummonMaster()
    {
        LayerSummonMaster.gameObject.SetActive(true);
        // Reads timeMaster on each call, so one Inspector value sets both the counter and the
        // coroutine wait.
        countTimeSummonMaster = timeMaster;
        LayerMaskSummonMasterRun();
        StartCoroutine(CoolDownButtonSummonMaster());
    }
    IEnumerator CoolDownButtonSummonMaster()
    {
        btnSummonMaster.interactable = false;
        // WaitForSeconds and Invoke both follow Time.timeScale, so the button lock and the overlay
        // pause together while the time scale is 0.
        yield return new WaitForSeconds(timeMaster);
        btnSummonMaster.interactable = true;
    }
    void LayerMaskSummonMasterRun()
    {
        countTimeSummonMaster -= 0.1f;
        if (countTimeSummonMaster >= 0)
        {
            LayerSummonMaster.fillAmount = countTimeSummonMaster / timeMaster;
            Invoke("LayerMaskSummonMasterRun", 0.1f);
        }
        else
        {
            LayerSummonMaster.gameObject.SetActive(false);
            CancelInvoke("LayerMaskSummonMasterRun");
        }
    }
}

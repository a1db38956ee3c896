/*
 * Plays upgrade feedback under pointParent. Each call plays a sound and shows an upgrade burst
 * that disappears after 0.67 seconds. It then shows either one ItemSuccess popup or three popups
 * of types 0–2, spaced 0.15 seconds apart. pointParent must be assigned before use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UpgradeSuccess : MonoBehaviour
{    
    public GameObject effSuccess; 
    public GameObject effUpgrade;
    public Transform pointParent;
    private RectTransform _rectTrans;
    private void Awake()
    {
        _rectTrans = GetComponent<RectTransform>();
    }   
    public void InstanceEffSuccessThree(int[] increase)
    {
        InstanceEff();
        // The array must hold at least three values, one for each popup type 0, 1 and 2.
        StartCoroutine(EffSuccess(increase));
    }
    public void InstanceEffSuccessOne(int _type, int _increase)
    {
        InstanceEff();
        InstanceItemSuccess(_type, _increase);
    }
    void InstanceEff()
    {
        AudioController.Instance.SoundUpgradeSuccess();
        GameObject tmpEff = Instantiate(effUpgrade);
        SetChild(tmpEff.transform, 0);
        RectTransform _rect = tmpEff.GetComponent<RectTransform>();
        // The burst is shifted 50 units below this object's anchored position.
        _rect.anchoredPosition = new Vector2(_rect.anchoredPosition.x, _rect.anchoredPosition.y - 50);
        Destroy(tmpEff, 0.67f);
    }
    IEnumerator EffSuccess(int[] increase)
    {
        // effect success
        for (int i = 0; i < 3; i++)
        {
            // The first popup also waits, so popups appear at 0.15, 0.30 and 0.45 seconds.
            yield return new WaitForSeconds(0.15f);
            InstanceItemSuccess(i, increase[i]);
        }
    }
    void InstanceItemSuccess(int _type,int _increase)
    {
        GameObject tmpeff = Instantiate(effSuccess);
        ItemSuccess _success = tmpeff.GetComponent<ItemSuccess>();
        _success.type = _type;
        // These fields are set right after Instantiate, before the popup's Start reads them on a
        // later frame.
        _success.increase = _increase;
        SetChild(tmpeff.transform, 1);
    }
    /// <summary>
    /// The child takes this object's anchored position under pointParent; both _type branches give
    /// it the same position.
    /// </summary>
    void SetChild(Transform child, int _type)
    {
        child.SetParent(pointParent);
        child.localScale = Vector3.one;
        RectTransform _rect = child.GetComponent<RectTransform>();
        if (_type == 0)
        {
            _rect.anchoredPosition = _rectTrans.anchoredPosition;
        }
        else
        {
            _rect.anchoredPosition = new Vector2(_rectTrans.anchoredPosition.x, _rectTrans.anchoredPosition.y);
        }
    }
}

/*
 * Damage number popup: SetValue shows "-N" and scales it up to 1.2 after 0.1 s. AfterScale then
 * shrinks it back to 1, lifts it 0.8–1 units over 0.5 s and fades the text from 0.4 s. The object
 * is destroyed when the lift ends.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TextBlood : MonoBehaviour
{
    Transform _trans;

    public Text textMeshBlood;
    public int blood;
    void Awake()
    {
        _trans = transform;
    }

    public void SetValue(int blood)
    {
        textMeshBlood.text = "-" + blood.ToString();
        _trans.DOScale(1.2f, 0.3f).SetEase(Ease.OutBack).OnComplete(AfterScale).SetDelay(0.1f);
    }

    void DestroyObject()
    {
        Destroy(gameObject);
    }
    void AfterScale()
    {
        _trans.DOScale(1, 0.25f).SetEase(Ease.Linear);
        _trans.DOMoveY(_trans.position.y + Random.Range(0.8f, 1f), 0.5f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        textMeshBlood.DOFade(0, 0.25f).SetEase(Ease.Linear).SetDelay(0.4f);
    }
}

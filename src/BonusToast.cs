/*
 * Floats a "+coin" reward label 150 units upward over one second, then destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class BonusToast : MonoBehaviour
{
    private RectTransform rect;
    public Text textCoin;

    private void Awake()
    {
        rect = GetComponent<RectTransform>();
    }

    void Start()
    {
        RunDotween();
    }
    void RunDotween()
    {
        // The upward tween starts in Start and runs for its full second; when it completes, the
        // toast removes its whole GameObject.
        rect.DOAnchorPosY(rect.anchoredPosition.y + 150, 1).SetEase(Ease.OutSine).OnComplete(DestroyObject);
    }
    public void SetText(int coin)
    {
        textCoin.text = "+" + coin;
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
}

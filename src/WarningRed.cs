/*
 * Endlessly fades the attached Image to transparent white and back, half a second each way.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class WarningRed : MonoBehaviour
{
    Image img;
    void Awake()
    {
        img = GetComponent<Image>();
    }

    void Start()
    {
        img.DOColor(new Color(1f, 1f, 1f, 0f), .5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
    }
}

/*
 * Plays a short success popup that shows an icon chosen by type and a number from increase, then
 * floats it upward and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ItemSuccess : MonoBehaviour
{
    public int type, increase;
    public Image IconType;
    public Text textIncrease;
    public Sprite[] spriteSuccess;

    // Start is called before the first frame update
    void Start()
    {
        RectTransform _rectTrans = gameObject.GetComponent<RectTransform>(); 
        _rectTrans.DOAnchorPosY(_rectTrans.anchoredPosition.y + 150, 0.35f).SetEase(Ease.Linear).OnComplete(DestroyObject);
        // The type value indexes spriteSuccess, so it must be below that array's length; the
        // caller sets type and increase before Start runs.
        IconType.sprite = spriteSuccess[type];
        IconType.SetNativeSize();
        textIncrease.text = increase.ToString();
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
}

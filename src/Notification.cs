/*
 * Slides a notice board in from x=-80 to 0, holds it for 1.5 seconds, then slides it to x=80 while
 * fading it and destroys it. Its text comes from the localization key for typeNotifice.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Notification : MonoBehaviour
{
    // 0 Not enough gem, 1 Not enough coin
    public int typeNotifice;
    public RectTransform Board;    
    public Text textNotifice;    

    // Start is called before the first frame update
    void Start()
    {        
        Board.anchoredPosition = new Vector2(-80, 0);        
        // Completing this slide-in starts the hold coroutine, so the total time on screen is about
        // 0.15 + 1.5 + 0.15 seconds.
        Board.DOAnchorPosX(0, 0.15f).SetEase(Ease.OutBack).OnComplete(CompleteMoveX);        
        SettextNotifice();
    }
    void CompleteMoveX()
    {
        StartCoroutine(AfterMoveX());
    }
    IEnumerator AfterMoveX()
    {
        yield return new WaitForSeconds(1.5f);
        Board.DOAnchorPosX(80, 0.15f).SetEase(Ease.OutBack).OnComplete(DestroyObject);
        // The fade runs alongside the slide-out, taking the board image to 0.6 alpha; destruction
        // follows the slide.
        Board.GetComponent<Image>().DOFade(0.6f, 0.15f).SetEase(Ease.Linear);
    }
    void DestroyObject()
    {
        Destroy(gameObject);
    }
    void SettextNotifice()
    {
        // A typeNotifice other than 0 or 1 matches no case and leaves the label's existing text.
        switch (typeNotifice)
        {
            case 0:
                textNotifice.text = I2.Loc.ScriptLocalization.Get("Notification/Notifice_DontHaveGem");
                break;
            case 1:
                textNotifice.text = I2.Loc.ScriptLocalization.Get("Notification/Notifice_DontHaveCoin");
                break;
        }
    }
}

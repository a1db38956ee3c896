/*
 * Fires a stream of special shots while the player swipes, using EasyTouch swipe events that are
 * subscribed on enable and removed on disable and destroy. During a swipe, frame time accumulates,
 * and every 0.1 s a Bullet is spawned at this object and sent toward the touch point. The running
 * shot count is shown in textCount.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.UI;

public class Special : MonoBehaviour
{
    public GameObject Bullet;
    int count;
    public Text textCount;
    float currentTime;
    private void OnEnable()
    {
        count = 0;
        SetText();
        EasyTouch.On_SwipeStart += new EasyTouch.SwipeStartHandler(On_SwipeStart);
        EasyTouch.On_Swipe += new EasyTouch.SwipeHandler(On_Swipe);
        EasyTouch.On_SwipeEnd += new EasyTouch.SwipeEndHandler(On_SwipeEnd);
    }

    private void OnDisable()
    {
        UnsubscribeEvent();
    }
    private void OnDestroy()
    {
        UnsubscribeEvent();
    }

    private void UnsubscribeEvent()
    {
        EasyTouch.On_SwipeStart -= On_SwipeStart;
        EasyTouch.On_Swipe -= On_Swipe;
        EasyTouch.On_SwipeEnd -= On_SwipeEnd;
    }

    void On_SwipeStart(Gesture gesture)
    {
    }
    void On_Swipe(Gesture gesture)
    {
        // At 60 fps, deltaTime is about 0.0167 s, so a shot comes every 6 frames; leftover time
        // carries over between swipes because it is reset only after a shot.
        currentTime += Time.deltaTime;
        if (currentTime >= 0.1f)
        {
            // Converts the touch's screen position to a world point at depth 5.
            Vector3 touch = gesture.GetTouchToWorldPoint(5);
            AudioController.Instance.SoundGun6();
            count++;
            GameObject bullet = Instantiate(Bullet, this.transform.position, Quaternion.identity);
            bullet.GetComponent<BulletSpecial>().AnimRun(touch);
            currentTime = 0;
            SetText();
        }
    }
    void On_SwipeEnd(Gesture gesture)
    {
    }

    void SetText()
    {
        textCount.text = count.ToString();
    }
}

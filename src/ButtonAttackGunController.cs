/*
 * Listens to EasyTouch's touch-down event only while enabled. When a touch lands on this UI
 * element or on one of its children, it calls the player's melee or gun action, chosen by
 * typeOFBtn.
 */
using UnityEngine;
using HedgehogTeam.EasyTouch;

public class ButtonAttackGunController : MonoBehaviour
{
    public PlayerController Player;

    public int typeOFBtn;

    private void OnEnable()
    {
        EasyTouch.On_TouchDown += BtnAttack;
    }

    private void OnDisable()
    {
        // Removing the handler here stops the static event from calling into a disabled button.
        EasyTouch.On_TouchDown -= BtnAttack;
    }

    private void BtnAttack(Gesture gesture)
    {
        if(gesture.isOverGui && gesture.pickedUIElement != null)
        {
            if(gesture.pickedUIElement == gameObject || gesture.pickedUIElement.transform.IsChildOf(transform))
            {
                // Any value other than 0 or 1 ignores the touch.
                switch(typeOFBtn)
                {
                    case 0 :
                        Player.OnclickAttack();
                        break;
                    case 1 :
                        Player.OnclickGun();
                            break;
                }
            }
        }
    }
}

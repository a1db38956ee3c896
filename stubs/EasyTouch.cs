// Stand-in for EasyTouch (HedgehogTeam.EasyTouch): only the members the game's scripts call.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    /// <summary>
    /// One touch. The stand-in has no screen, so position holds the x and y of the world point the
    /// touch points at.
    /// </summary>
    public class Gesture
    {
        public bool isOverGui;
        public GameObject pickedUIElement;
        public Vector2 position;

        readonly Vector3 worldPoint;

        public Gesture(Vector3 worldPoint)
        {
            this.worldPoint = worldPoint;
            position = new Vector2(worldPoint.x, worldPoint.y);
        }

        /// <summary>The world point of the touch.</summary>
        public Vector3 GetTouchToWorldPoint(float z)
        {
            return worldPoint;
        }
    }

    /// <summary>
    /// Raises the touch events. TouchDown and Swipe are the host's (or a test's) way to touch.
    /// </summary>
    public class EasyTouch
    {
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void SwipeStartHandler(Gesture gesture);
        public delegate void SwipeHandler(Gesture gesture);
        public delegate void SwipeEndHandler(Gesture gesture);

        public static event TouchDownHandler On_TouchDown;
        public static event SwipeStartHandler On_SwipeStart;
        public static event SwipeHandler On_Swipe;
        public static event SwipeEndHandler On_SwipeEnd;

        /// <summary>A touch on a UI element.</summary>
        public static void TouchDown(GameObject uiElement)
        {
            Vector3 point = uiElement != null ? uiElement.transform.position : Vector3.zero;
            Gesture gesture = new Gesture(point);
            gesture.isOverGui = true;
            gesture.pickedUIElement = uiElement;
            if (On_TouchDown != null)
            {
                On_TouchDown(gesture);
            }
        }

        /// <summary>
        /// A swipe at worldPoint lasting the given seconds: SwipeStart, then each frame Swipe and
        /// one engine frame, then SwipeEnd.
        /// </summary>
        public static void Swipe(Vector3 worldPoint, float seconds)
        {
            Gesture gesture = new Gesture(worldPoint);
            if (On_SwipeStart != null)
            {
                On_SwipeStart(gesture);
            }
            int frames = System.Math.Max(1, (int)System.Math.Round(seconds / Host.FrameTime));
            for (int i = 0; i < frames; i++)
            {
                if (On_Swipe != null)
                {
                    On_Swipe(gesture);
                }
                Host.Step(1);
            }
            if (On_SwipeEnd != null)
            {
                On_SwipeEnd(gesture);
            }
        }
    }
}

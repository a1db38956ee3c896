/*
 * Flies a support plane rightward until it passes the player's x. It then plays attack1 once, and
 * a Spine event during that animation marks the drop and shows the video-ad UI unless the game is
 * stopped. After the drop it keeps flying right and is destroyed past x = 40.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class PlaneSupport : MonoBehaviour
{
    public UIGamePlay _UIGamePlay;
    public SkeletonAnimation skeletonFly;
    bool isdrop = false;

    private Transform _trans;
    private Transform _transPlayer;

    private void Awake()
    {
        _trans = transform;
    }

    // Start is called before the first frame update
    void Start()
    {
        // _UIGamePlay must already have _PlayerCon set when Start runs, because Update compares
        // against this transform every frame.
        _transPlayer = _UIGamePlay._PlayerCon.transform;

        skeletonFly = GetComponentInChildren<SkeletonAnimation>();

        skeletonFly.state.Event += ActiveSkill;
    }

    /// <summary>
    /// Runs for every event raised by the skeleton's animation state. When its check passes, isdrop
    /// switches Update into the leaving path.
    /// </summary>
    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        if (state.ToString() == "attack1")
        {
            isdrop = true;
            if (!GameManager.isStop)
            {
                _UIGamePlay.ShowUIAdsVideo();
            }
        }
    }

    /// <summary>
    /// Skips the call when the named animation is already current, so calling it every frame does
    /// not restart the clip.
    /// </summary>
    void SetAnim(string name, bool loop)
    {
        if (skeletonFly.AnimationName != name)
        {
            skeletonFly.state.SetAnimation(0, name, loop);
        }
    }

    bool isfly = true;

    // Update is called once per frame
    void Update()
    {
        if (!isdrop)
        {
            // Once the plane has passed the player, isfly is never set true again, so the plane
            // stops and waits in attack1 until the drop event arrives.
            if(_trans.position.x > _transPlayer.position.x)
            {
                isfly = false;
            }
            if (isfly)
            {
                _trans.Translate(Vector2.right * 1.2f * Time.deltaTime);
                SetAnim("run_gift", true);
            }
            else
            {
                SetAnim("attack1", false);
            }
        }
        else
        {
            _trans.Translate(Vector2.right * 1.2f * Time.deltaTime);
            SetAnim("run", true);
        }

        if (_trans.position.x > 40)
        {
            Destroy(this.gameObject);
        }

    }
}

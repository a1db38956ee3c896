/*
 * Waits for its Spine animation to complete, then tells UIGamePlay the summon effect has ended and
 * removes itself. Awake fetches the SkeletonAnimation so Start can subscribe to it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;

public class EffectSummonMaster : MonoBehaviour {
    public UIGamePlay _UIGamePlay;
    SkeletonAnimation skeleton;
    private void Awake()
    {
        skeleton = GetComponent<SkeletonAnimation>();
    }
    // Use this for initialization
    void Start () {
        skeleton.state.Complete += AnimationComplete;
    }
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        _UIGamePlay.EndEffectSummon();
        Destroy(gameObject);
    }
}

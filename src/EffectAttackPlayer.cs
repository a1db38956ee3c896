/*
 * Plays a Spine effect once and destroys its GameObject when an animation completes.
 */
using UnityEngine;
using Spine;

public class EffectAttackPlayer : MonoBehaviour
{
    SkeletonAnimation skeletonAnim;

    public int idAttack;

    void Start()
    {
        skeletonAnim = GetComponent<SkeletonAnimation>();

        // Completion on any track triggers the handler, so the object is destroyed the first time
        // any animation finishes.
        skeletonAnim.state.Complete += AnimationComplete;
    }

    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        Destroy(gameObject);
    }

    private void SetAnim(string nameAnim, bool loop)
    {
        if(skeletonAnim.AnimationName != nameAnim)
        {
            skeletonAnim.state.SetAnimation(0, nameAnim, loop);
        }
    }
}

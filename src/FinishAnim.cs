/*
 * Removes its GameObject once the assigned Spine skeleton reports an animation complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Spine.Unity;
public class FinishAnim : MonoBehaviour{
    public SkeletonAnimation skeleton;
    void Start(){
        skeleton.state.Complete += AnimationComplete;
    }
    private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        Destroy(gameObject);
    }
}

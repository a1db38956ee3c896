/*
 * Plays a one-shot skill animation and applies its damage through a HitTargetController. SetDamage
 * must be called before the animation's "attack" event fires, since that is when the stored
 * damage, facing and hitTarget are used. The serialized nameSkill picks the range pattern, and the
 * object destroys itself when the animation completes.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkillPlayerController : MonoBehaviour
{
    [SerializeField] private string nameSkill;

    private int damage;
    private bool isRight;
    private float posX;
    private HitTargetController hitTarget;

    [SerializeField] private SkeletonAnimation skeleton;
    void Start()
    {
        // Complete fires when an animation on any track finishes, so the skill object lives for a
        // single play.
        skeleton.state.Complete += AnimationComplete;
        skeleton.state.Event += ActiveAnimation;
    }

    /// <summary>
    /// Stores the values the attack event uses later; hitTarget is normally the caster's
    /// controller, so ranges are measured from the caster's position.
    /// </summary>
    public void SetDamage(int _damage, bool _isRight, HitTargetController _hitTarget)
    {
        damage = _damage;
        isRight = _isRight;
        hitTarget = _hitTarget;
    }

    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        Destroy(this.gameObject);
    }

    private void ActiveAnimation(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only events named "attack" deal damage, and each one causes one hit pass, so an
        // animation with several such events hits several times.
        if (e.Data.Name == "attack")
        {
            // Most skills hit one side within 6 units. Skill2_Player2 does the same but reports
            // its hits as not bullets, Skill2_Player3 hits both sides within 6, and Skill2_Master
            // and ThienThanHoaQua hit both sides within 5. Any other nameSkill deals no damage.
            switch (nameSkill)
            {
                case "Skill1_Player1":
                    {
                        hitTarget.KillEnemy(6f, damage, true, isRight);
                        break;
                    }
                case "Skill1_Player2":
                    {
                        hitTarget.KillEnemy(6f, damage, true, isRight);
                        break;
                    }
                case "Skill2_Player2":
                    {
                        hitTarget.KillEnemy(6f, damage, false, isRight);
                        break;
                    }
                case "Skill1_Player3":
                    {
                        hitTarget.KillEnemy(6f, damage, true, isRight);
                        break;
                    }
                case "Skill2_Player3":
                    {
                        hitTarget.KillEnemy2Dir(6f, damage, true);
                        break;
                    }
                case "Skill1_Master":
                    {
                        hitTarget.KillEnemy(6f, damage, true, isRight);
                        break;
                    }
                case "Skill2_Master":
                    {
                        hitTarget.KillEnemy2Dir(5f, damage, true);
                        break;
                    }
                case "Skill3_Master":
                    {
                        hitTarget.KillEnemy(6f, damage, true, isRight);
                        break;
                    }
                case "ThienThanHoaQua":
                    {
                        hitTarget.KillEnemy2Dir(5f, damage, true);
                        break;
                    }
            }
            
        }
    }
}

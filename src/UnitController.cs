/*
 * Drives one friendly unit in a lane. Each frame it box-casts to the right, walks or steers
 * vertically toward what it finds, and starts a Spine attack animation when the target is close
 * and level with it. Damage, projectiles and sounds fire from the Spine event attack1_1 in
 * ActiveSkill. AnimationComplete resets the attack cooldown and finishes the entrance and death
 * animations. Stats come from GameManager tables at Start, get_hit and Buff change health and the
 * HP bar, and the unit leaves GameManager.Allies once its dead animation ends.
 */
using DG.Tweening;
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnitController : MonoBehaviour
{
    public SkeletonAnimation skeletonUnit;
    LayerMask LayerMask1;
    LayerMask LayerMask2;
    LayerMask LayerMask3;
    /// <summary>
    /// Last box-cast result. Update sets it, and checkUpdown and ActiveSkill read it later, so they
    /// rely on a cast that has already hit.
    /// </summary>
    RaycastHit2D hit;
    public Image clipHealthUnit;
    public GameObject EffHit;
    public Transform attack;
    /// <summary>
    /// Transform of the target captured at the start of an attack; type 4 fires its projectile at
    /// this position.
    /// </summary>
    Transform posBuff;
    public Transform pointHit;
    public float healthMax;
    public float currentHealth;
    float distance;
    public float distanceAttack;
    float currentspeed;
    /// <summary>
    /// Seconds since the last non-walk, non-stand animation finished. Starting at 3 lets the first
    /// attack skip the cooldown.
    /// </summary>
    float current_time = 3f;
    public float speed = 1;
    bool isDeath;
    bool isRun;
    /// <summary>
    /// Set once appear2 has been started, so the entrance plays only once per unit.
    /// </summary>
    bool isAnimFly;
    bool isAttacking;
    public bool isGunFly;
    bool gunningFly;
    public int typeOfUnit;
    int damage;
    int armor;
    int damageRateMin;
    int damageRateMax;
    Transform _trans;
    public HitTargetController _HitTarget;
    public GunTargetController _GunTarget;
    public BarHpController _BarHp;
    /// <summary>
    /// Counts attack1_1 events within one attack animation; type 5 reads it, and AnimationComplete
    /// resets it.
    /// </summary>
    int countAtk;
    /// <summary>
    /// Guards the red hit tint so overlapping hits do not schedule extra resets.
    /// </summary>
    bool isHitRed;

    #region INITIALIZE

    void Awake()
    {
        _trans = transform;

        // Jitters the reach by up to 0.2 either way, so units of one type stop at slightly
        // different distances.
        distanceAttack += Random.Range(-0.2f, 0.2f);

        // Type 4 skips the dashing entrance. Other types start with isRun set and dash until
        // appear2 completes.
        if (typeOfUnit != 4)
        {
            isRun = true;
        }
    }
    void Start()
    {
        // Complete resets the cooldown and attack state, and Event delivers the hit; both are
        // needed for the attack cycle to repeat.
        skeletonUnit.state.Complete += new Spine.AnimationState.CompleteDelegate(AnimationComplete);
        skeletonUnit.state.Event += new Spine.AnimationState.EventDelegate(ActiveSkill);

        // Each mask is the complement of the listed layers, so a cast hits everything else. Mask 3
        // differs from mask 1 only by letting EnemyFly through, for isGunFly units. Mask 2, used
        // by type 4, excludes Enemy and MonsterHouse but not Allies.
        LayerMask1 = ~((1 << LayerMask.NameToLayer("Allies")) | (1 << LayerMask.NameToLayer("EnemyFly")) | (1 << LayerMask.NameToLayer("Bullet")) | (1 << LayerMask.NameToLayer("UnitLight"))| (1 << LayerMask.NameToLayer("MyHouse")) | (1 << LayerMask.NameToLayer("Platform")) | (1 << LayerMask.NameToLayer("Item")));
        LayerMask2 = ~((1 << LayerMask.NameToLayer("Enemy")) | (1 << LayerMask.NameToLayer("Bullet")) | (1 << LayerMask.NameToLayer("MyHouse")) | (1 << LayerMask.NameToLayer("MonsterHouse")) | (1 << LayerMask.NameToLayer("Platform")) | (1 << LayerMask.NameToLayer("Item")));
        LayerMask3 = ~((1 << LayerMask.NameToLayer("Allies")) | (1 << LayerMask.NameToLayer("Bullet")) | (1 << LayerMask.NameToLayer("UnitLight")) | (1 << LayerMask.NameToLayer("MyHouse")) | (1 << LayerMask.NameToLayer("Platform")) | (1 << LayerMask.NameToLayer("Item")));

        SetDataUnit();
    }

    #endregion

    #region CONTROLLER

    void Update()
    {
        if (!isDeath)
        {
            if (!GameManager.isStop)
            {
                current_time += Time.deltaTime;

                // Sets z to (y - x) / 100. For example, position (2, 1) gives z = -0.01, so z
                // changes as the unit moves.
                _trans.position = new Vector3(_trans.position.x, _trans.position.y, _trans.position.y / 100 - _trans.position.x / 100);

                if (typeOfUnit != 4)
                {
                    UnitNormal(); 
                }
                else 
                {
                    UnitBuffHp();
                }
            }
            else 
            {
                // While the game is stopped the unit holds the looping stand animation, and its
                // timer does not advance.
                SetAnim("stand", true);
            }
        }
    }

    void UnitNormal()
    {
        if (isGunFly)
        {
            // Casts a thin 0.1 by 8 box 50 units to the right; the tall box also catches targets
            // above or below the unit.
            hit = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 8f), 0, Vector2.right, 50, LayerMask3);
        }
        else
        {
            hit = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 8f), 0, Vector2.right, 50, LayerMask1);
        }

        if (hit.collider != null)
        {
            distance = Vector2.Distance(hit.collider.transform.position, _trans.position);


            // The first time a target comes within reach plus 1, appear2 plays once. isAttacking
            // blocks walking until it completes, and its completion clears isRun.
            if (!isAnimFly && distance < (distanceAttack + 1f))
            {
                SetAnim("appear2", false);
                isAnimFly = true;
                isAttacking = true;
            }

            // An attack needs the target within reach and within 0.2 vertically, and at least 0.5
            // s since the last completed animation.
            if (distance < distanceAttack && Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) <= 0.2f)
            {
                if (!isRun)
                {
                    if (current_time >= 0.5f)
                    {
                        // posBuff is captured only when an attack starts, so it keeps the first
                        // target for the rest of that swing.
                        if (!isAttacking)
                        {
                            posBuff = hit.collider.transform;
                        }

                        isAttacking = true;

                        if (isGunFly)
                        {
                            // The EnemyFly tag makes ActiveSkill aim the shot upward instead of
                            // straight.
                            if (hit.collider.tag == "EnemyFly")
                            {
                                gunningFly = true;
                            }
                            else
                            {
                                gunningFly = false;
                            }
                            SetAnim("attack1", false);
                        }
                        else
                        {
                            SetAnim("attack1", false);
                        }
                    }
                    else if (current_time < 0.5f)
                    {
                        SetAnim("stand", true);
                    }
                }
            }
            else if (!isAttacking)
            {
                // Until appear2 finishes, the unit dashes at 5 units per second, whatever its
                // speed.
                if (isRun)
                {
                    SetAnim("appear1", false);
                    _trans.Translate(Vector2.right * 5f * Time.deltaTime);
                }
                else
                {
                    SetAnim("walk", true);
                    checkUpdown();
                }
            }
            if ((distance >= distanceAttack || Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) > 0.2f) && !isAttacking && !isRun)
            {
                isAttacking = false;
            }
        }
        else
        {
            // When the cast finds nothing, the unit walks straight right at its own speed.
            SetAnim("walk", true);
            _trans.Translate(Vector2.right * speed * Time.deltaTime);
        }
    }

    void UnitBuffHp()
    {
        // Casts from the attack point with a shorter 5-unit box and mask 2, and uses a 1 s
        // cooldown instead of 0.5 s; there is no entrance step.
        hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5f), 0, Vector2.right, 50, LayerMask2);

        if (hit.collider != null)
        {
            distance = Vector2.Distance(hit.collider.transform.position, _trans.position);

            if (distance < distanceAttack && Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) <= 0.2f)
            {
                if (current_time >= 1f)
                {
                    if (!isAttacking)
                    {
                        posBuff = hit.collider.transform;
                    }

                    isAttacking = true;
                   
                    SetAnim("attack1", false);
                }
                else if (current_time < 1f)
                {
                    SetAnim("stand", true);
                }
            }
            else if (!isAttacking)
            {
                SetAnim("walk", true);
                checkUpdown();
            }

            if ((distance >= distanceAttack || Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) > 0.2f) && !isAttacking)
            {
                isAttacking = false;
            }
        }
        else
        {
            SetAnim("walk", true);
            _trans.Translate(Vector2.right * speed * Time.deltaTime);
        }
    }

    void SetAnim(string nameAnim, bool loop)
    {
        // Skipping the call when the name already matches keeps looping animations from restarting
        // every frame and one-shot animations from being cut off.
        if (skeletonUnit.AnimationName != nameAnim)
        {
            skeletonUnit.state.SetAnimation(0, nameAnim, loop);
        }
    }

    void SetDataUnit()
    {
        // Each stat is a base value plus a per-level increase indexed by level - 1, so levelUnit
        // for this type must be at least 1.
        healthMax = GameManager.baseInfoUnit[typeOfUnit][0] + (GameManager.IncreaseinfoUnit[typeOfUnit][0][GameManager.levelUnit[typeOfUnit] - 1]);
        damage = GameManager.baseInfoUnit[typeOfUnit][1] + (GameManager.IncreaseinfoUnit[typeOfUnit][1][GameManager.levelUnit[typeOfUnit] - 1]);
        armor = GameManager.baseInfoUnit[typeOfUnit][2] + (GameManager.IncreaseinfoUnit[typeOfUnit][2][GameManager.levelUnit[typeOfUnit] - 1]);
        currentHealth = healthMax;
        currentspeed = speed;
        // Damage taken is later clamped between health/80 and health/15, truncated to int. A unit
        // with 800 health takes 10 to 53 per hit.
        damageRateMin = (int)(currentHealth / 80);
        damageRateMax = (int)(currentHealth / 15);

        _BarHp.SetHpMax(healthMax);

        if (_GunTarget != null)
        {
            _GunTarget.damageBullet = damage;
        }
    }

    void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
    {
        // Any completed animation except walk and stand restarts the cooldown timer, ends the
        // current attack and clears countAtk.
        if (state.ToString() != "walk" && state.ToString() != "stand")
        {
            current_time = 0f;

            if (state.ToString() == "dead")
            {
                // The unit is removed and destroyed only after the dead animation finishes; until
                // then Update stays idle because isDeath is set.
                GameManager.Allies.Remove(gameObject);
                Destroy(gameObject);
            }
            else if (state.ToString() == "appear2")
            {
                // When appear2 ends, the unit switches from the dash to normal walking and
                // attacking.
                isRun = false;
            }

            isAttacking = false;
            countAtk = 0;
        }
    }

    /// <summary>
    /// Maps a sound index to an AudioController call; indices outside 0 to 4 play nothing.
    /// </summary>
    void checkSound(int idSound)
    {
        switch (idSound)
        {
            case 0:
                AudioController.Instance.SoundAttackUnit1();
                break;
            case 1:
                AudioController.Instance.SoundAttackUnit2();
                break;
            case 2:
                AudioController.Instance.SoundAttackUnit3();
                break;
            case 3:
                AudioController.Instance.SoundAttackUnit5();
                break;
            case 4:
                AudioController.Instance.SoundAttackUnit7();
                break;
        }
    }

    void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        // Only the attack1_1 event deals damage, so hits land at that point in the animation
        // rather than when it starts.
        if (e.Data.name == "attack1_1")
        {
            switch (typeOfUnit)
            {
                case 0:
                    checkSound(0);
                    _HitTarget.KillEnemy(2.5f, damage, false, true);
                    break;
                case 1:
                    checkSound(1);
                    if (gunningFly == false)
                    {
                        _GunTarget.LoadBulletStraight("Bullet_ChuoiPhapSu", new Vector3(0.75f, 0.85f, 0f), 400);
                    }
                    else
                    {
                        // The upward shot aims at the last cast target raised by 1.8, given as an
                        // offset from this unit.
                        _GunTarget.LoadBulletUp("Bullet_ChuoiPhapSu", new Vector3(1f, 0.9f, 0f), 400, hit.collider.transform.position + new Vector3(0f, 1.8f, 0f) - _trans.position);
                    }
                    _GunTarget.LoadEffGunBulletStraight("Bullet_ChuoiPhapSu", new Vector3(0.9f, 0.9f, 0f));
                    break;
                case 2:
                    checkSound(1);
                    if (gunningFly == false)
                    {
                        _GunTarget.LoadBulletStraight("Bullet_PinoDoTham", new Vector3(0.75f, 0.9f, 0f), 400);
                    }
                    else
                    {
                        _GunTarget.LoadBulletUp("Bullet_PinoDoTham", new Vector3(0.75f, 0.9f, 0f), 400, hit.collider.transform.position + new Vector3(0f, 1.8f, 0f) - _trans.position);
                    }
                    _GunTarget.LoadEffGunBulletStraight("Bullet_PinoDoTham", new Vector3(0.75f, 0.9f, 0f));
                    break;
                case 3:
                    // Type 3 fires without an attack sound.
                    _GunTarget.LoadBulletStraight("Bullet_DuaSongKiem", new Vector3(0.75f, -0.4f, 0f), 300);
                    _GunTarget.LoadEffGunBulletStraight("Bullet_DuaSongKiem", new Vector3(0.75f, 0f, 0f));
                    break;
                case 4:
                    checkSound(3);
                    // posBuff must have been captured at the start of an attack before this event
                    // fires.
                    _GunTarget.LoadBulletOnTarget("Bullet_ManNinja", posBuff.position);
                    _GunTarget.LoadEffGunBulletStraight("Bullet_ManNinja", new Vector3(0f, 0.5f, 0f));
                    break;
                case 5:
                    // The first attack1_1 event of an animation spawns the effect and strikes with
                    // radius 5. Every later event in the same animation uses the region strike,
                    // until AnimationComplete resets countAtk.
                    if (countAtk == 0)
                    {
                        _GunTarget.LoadBulletFinishAnim("Bullet_MangCutDaoVuong", _trans.position + new Vector3(0f, 0.6f, 0f));
                        _HitTarget.KillEnemy(5f, damage, false, true);
                    }
                    else
                    {
                        _HitTarget.KillEnemyRegion(3f, 6f, damage, false, true);
                    }
                    countAtk++;
                    break;
                case 6:
                    checkSound(4);
                    _GunTarget.LoadEffectHaveEvent("Bullet_ThienThanHoaQua", new Vector3(1.5f, 0f, 0f));
                    break;
            }
        }
    }

    void LoadResourceBulletEffect(string name, Vector3 pos, float angle)
    {
        // Loads the prefab at Resources path Unit/ plus name and places it at the given offset
        // from the unit, rotated by angle degrees about z.
        Instantiate(Resources.Load("Unit/" + name), _trans.position + pos, Quaternion.Euler(new Vector3(0, 0, angle)));
    }

    void LoadBullet(string name, Vector3 Pos, float force, float angle, Vector2 dir)
    {
        // Pushes the spawned bullet along dir, scaled by force, with one AddForce call and removes
        // it after 0.45 s; the prefab needs a Rigidbody2D.
        GameObject bullet = Instantiate(Resources.Load("Bullet/" + name), _trans.position + Pos, Quaternion.Euler(new Vector3(0, 0, angle))) as GameObject;
        bullet.GetComponent<Rigidbody2D>().AddForce(dir * force);
        Destroy(bullet, 0.45f);
    }

    void checkUpdown()
    {
        // Moves right at speed, adding half that speed vertically toward the target when their
        // heights differ by 0.2 or more. Upward steering stops at y = -1 and downward steering at
        // y = -1.8; past those bounds the unit moves straight right.
        if (_trans.position.y < hit.collider.transform.position.y)
        {
            if (_trans.position.y < -1f)
            {
                if (Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) >= 0.2f)
                {
                    _trans.Translate(new Vector2(1f, 0.5f) * speed * Time.deltaTime);
                }
                else
                {
                    _trans.Translate(Vector2.right * speed * Time.deltaTime);
                }
            }

            else
            {
                _trans.Translate(Vector2.right * speed * Time.deltaTime);
            }
        }
        else if (_trans.position.y > hit.collider.transform.position.y)
        {
            if (_trans.position.y > -1.8f)
            {
                if (Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) >= 0.2f)
                {
                    _trans.Translate(new Vector2(1f, -0.5f) * speed * Time.deltaTime);
                }
                else
                {
                    _trans.Translate(Vector2.right * speed * Time.deltaTime);
                }
            }
            else
            {
                _trans.Translate(Vector2.right * speed * Time.deltaTime);
            }
        }
        else
        {
            _trans.Translate(Vector2.right * speed * Time.deltaTime);
        }
    }

    public void get_hit(int damage)
    {
        // Armor is subtracted and the result clamped to the range from SetDataUnit. With 800
        // health and armor 5, a 100 hit becomes 95 then 53, and a 10 hit becomes 5 then 10, so
        // even weak hits cost the minimum.
        int newDamage = damage - armor;

        if (newDamage > damageRateMax)
        {
            newDamage = damageRateMax;
        }
        else if (newDamage < damageRateMin)
        {
            newDamage = damageRateMin;
        }

        currentHealth -= newDamage;
        _BarHp.SetClipHp(currentHealth);

        InstanceEffHit();
        showEffHitRed();

        AudioController.Instance.SoundHurt();

        // Listeners of GetHitEnemy receive the clamped damage, not the raw value.
        EventManager.TriggerEvent("GetHitEnemy", _trans, false, newDamage);

        // isDeath makes this branch run once even if hits keep arriving before the dead animation
        // ends. Disabling the collider stops casts from finding this unit.
        if (currentHealth <= 0 && !isDeath)
        {
            isDeath = true;

            GetComponent<Collider2D>().enabled = false;
            SetAnim("dead", false);
            GameManager.numberUnitBattle[typeOfUnit] -= 1;
        }
    }

    void InstanceEffHit()
    {
        Instantiate(EffHit, pointHit.position + new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f)), Quaternion.Euler(new Vector3(0, 0, Random.Range(0f, 359f))));
    }

    public void Buff(int HealthBuff)
    {
        EffHp();
        currentHealth += HealthBuff;

        // Healing is capped at healthMax; the heal effect still spawns when health is already
        // full.
        if (currentHealth > healthMax)
            currentHealth = healthMax;

        _BarHp.SetClipHp(currentHealth);
    }

    void EffHp()
    {
        Instantiate(Resources.Load("UIGamePlay/EffHp"), _trans.position, Quaternion.identity);
    }

    void showEffHitRed()
    {
        if (!isHitRed)
        {
            skeletonUnit.skeleton.r = 1;
            skeletonUnit.skeleton.g = 0;
            skeletonUnit.skeleton.b = 0;
            isHitRed = true;
            // Invoke finds the method by name, so renaming AfterHitRed would stop the tint from
            // being cleared.
            Invoke("AfterHitRed", 0.25f);
        }
    }

    void AfterHitRed()
    {
        // Restores the untinted white colour and allows the next hit to tint again.
        skeletonUnit.skeleton.r = 1;
        skeletonUnit.skeleton.g = 1;
        skeletonUnit.skeleton.b = 1;
        isHitRed = false;
    }

    #endregion
}

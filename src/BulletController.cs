using UnityEngine;

/// <summary>
/// The hero's and the units' shot. It hurts the first enemy or monster house it meets, once, as a
/// bullet. A shot spawned on its target, with no push, hits there at once, or heals the allies
/// there when it is a heal shot (isBuff).
/// </summary>
public class BulletController : MonoBehaviour
{
    public int damageBl;
    public HitTargetController _hitTarget;
    public bool isBuff;
    private bool isHit;
    private float radiusOnTarget = 1f;

    void Start()
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (!isHit && (body == null || body.velocity.magnitude < 0.1f) && _hitTarget != null)
        {
            isHit = true;
            if (isBuff)
            {
                _hitTarget.BuffHpAllies(transform, radiusOnTarget, damageBl);
            }
            else
            {
                _hitTarget.KillEnemyExplode(transform, radiusOnTarget, damageBl, true);
            }
            Destroy(gameObject, 0.3f);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isHit)
        {
            return;
        }
        int layer = other.gameObject.layer;
        if (layer == LayerMask.NameToLayer("Enemy") || layer == LayerMask.NameToLayer("EnemyFly"))
        {
            EnemyController enemy = other.GetComponent<EnemyController>();
            if (enemy != null)
            {
                isHit = true;
                enemy.get_hitPlayer(damageBl, true);
                Destroy(gameObject);
            }
        }
        else if (layer == LayerMask.NameToLayer("MonsterHouse"))
        {
            MonsterHouse house = other.GetComponent<MonsterHouse>();
            if (house != null)
            {
                isHit = true;
                house.get_hit(damageBl);
                Destroy(gameObject);
            }
        }
    }
}

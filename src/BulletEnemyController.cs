using UnityEngine;

/// <summary>
/// An enemy's shot. It hurts the first hero, unit or player's house it meets, once. A shot
/// spawned on its target hits there at once, or heals the enemies there when it is a heal shot
/// (isBuff); DropY drops it straight down to a height, where it
/// hits.
/// </summary>
public class BulletEnemyController : MonoBehaviour
{
    public int damageBl;
    public HitTargetController _hitTarget;
    public bool isBuff;
    private bool isHit;
    private bool isDrop;
    private float dropToY;
    private float speedDrop = 10f;
    private float radiusOnTarget = 1f;

    void Start()
    {
        Rigidbody2D body = GetComponent<Rigidbody2D>();
        if (!isDrop && (body == null || body.velocity.magnitude < 0.1f))
        {
            HitHere();
        }
    }

    public void DropY(float y)
    {
        isDrop = true;
        dropToY = y;
    }

    void Update()
    {
        if (isDrop && !isHit)
        {
            Vector3 pos = transform.position;
            pos.y -= speedDrop * Time.deltaTime;
            if (pos.y <= dropToY)
            {
                pos.y = dropToY;
                transform.position = pos;
                HitHere();
            }
            else
            {
                transform.position = pos;
            }
        }
    }

    void HitHere()
    {
        if (isHit || _hitTarget == null)
        {
            return;
        }
        isHit = true;
        if (isBuff)
        {
            _hitTarget.BuffHpEnemies(transform, radiusOnTarget, damageBl);
        }
        else
        {
            _hitTarget.KillAlliesExplode(transform, radiusOnTarget, damageBl, true);
        }
        Destroy(gameObject, 0.3f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (isHit)
        {
            return;
        }
        int layer = other.gameObject.layer;
        if (layer == LayerMask.NameToLayer("MyHouse"))
        {
            MyHouse house = other.GetComponent<MyHouse>();
            if (house != null)
            {
                isHit = true;
                house.get_hitEnemy(damageBl);
                Destroy(gameObject);
            }
            return;
        }
        UnitController unit = other.GetComponent<UnitController>();
        PlayerController player = other.GetComponent<PlayerController>();
        if (unit != null)
        {
            isHit = true;
            unit.get_hit(damageBl);
            Destroy(gameObject);
        }
        else if (player != null)
        {
            isHit = true;
            player.get_hitEnemy(damageBl);
            Destroy(gameObject);
        }
    }
}

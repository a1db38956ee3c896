/*
 * Spawns projectiles and effects from Resources/BulletOther for a shooter other than the player.
 * Methods using BulletController fire to the right or along a given direction. The BulletEnemy
 * methods use BulletEnemyController instead and fire leftward with a mirrored sprite or along a
 * direction. Spawned bullets receive damageBullet and the HitTargetController found on this same
 * GameObject; LoadEffectHaveEvent uses the serialized _hitTarget field instead. Moving bullets are
 * destroyed after 0.6 s, while on-target and drop bullets get no lifetime here.
 */
using UnityEngine;

public class GunTargetController : MonoBehaviour {
    public int damageBullet;

    [SerializeField]
    HitTargetController _hitTarget;

    public void LoadBulletStraight(string name, Vector3 pos, float force)
    {
        // pos is an offset from this object; the OnTarget, DropTarget and FinishAnim methods
        // instead take pos as a world position.
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), transform.position + pos, Quaternion.identity) as GameObject;
        bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * force);
        BulletController _BulletController = bullet.GetComponent<BulletController>();
        _BulletController.damageBl = damageBullet;
        // Looked up on this object at each shot rather than taken from the _hitTarget field.
        _BulletController._hitTarget = GetComponent<HitTargetController>();

        Destroy(bullet, 0.6f);
    }

    public void LoadEffGunBulletStraight(string name, Vector3 pos)
    {
        GameObject _eff = Instantiate(Resources.Load("BulletOther/Eff_Gun_" + name), transform.position + new Vector3(pos.x, pos.y, pos.z), Quaternion.identity) as GameObject;
        // Parented so the muzzle effect follows the shooter.
        _eff.transform.SetParent(transform);
    }

    public void LoadBulletUp(string name, Vector3 pos, float force, Vector2 dir)
    {
        // dir is normalized before the push, so only its direction matters; for example, dir (0,
        // 2) gives a 90° rotation and a straight-up push of exactly force.
        float angleZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), transform.position + pos, Quaternion.Euler(new Vector3(0, 0, angleZ))) as GameObject;
        bullet.GetComponent<Rigidbody2D>().AddForce(dir.normalized * force);
        BulletController _BulletController = bullet.GetComponent<BulletController>();
        _BulletController.damageBl = damageBullet;
        _BulletController._hitTarget = GetComponent<HitTargetController>();

        Destroy(bullet, 0.6f);
    }

    public void LoadBulletOnTarget(string name,Vector3 pos)
    {
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), pos, Quaternion.identity) as GameObject;
        BulletController _BulletController = bullet.GetComponent<BulletController>();
        _BulletController.damageBl = damageBullet;
        _BulletController._hitTarget = GetComponent<HitTargetController>();
    }

    public void LoadBulletFinishAnim(string name, Vector3 pos)
    {
        // Spawned with no damage or hit target, and no reference to it is kept.
        Instantiate(Resources.Load("BulletOther/" + name), pos, Quaternion.identity);
    }

    public void LoadEffectHaveEvent(string name, Vector3 pos)
    {
        GameObject eff = Instantiate(Resources.Load("BulletOther/Eff_Gun_" + name), transform.position + pos, Quaternion.identity) as GameObject;
        // Always passes true for the facing argument.
        eff.GetComponent<SkillPlayerController>().SetDamage(damageBullet, true, _hitTarget);
    }
    //BulletEnemy
    public void LoadBulletEnemyStraight(string name, Vector3 pos, float force)
    {
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), transform.position + pos, Quaternion.identity) as GameObject;
        // Mirrored and pushed along -x, so the bullet travels left.
        bullet.transform.localScale = new Vector3(-1, 1, 1);
        bullet.GetComponent<Rigidbody2D>().AddForce(-Vector2.right * force);
        BulletEnemyController _BulletEnemyController = bullet.GetComponent<BulletEnemyController>();
        _BulletEnemyController.damageBl = damageBullet;
        _BulletEnemyController._hitTarget = GetComponent<HitTargetController>();
        Destroy(bullet, 0.6f);
    }

    public void LoadBulletEnemyDir(string name, Vector3 pos, float force,Vector2 dir)
    {
        float angleZ = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), transform.position + pos, Quaternion.Euler(new Vector3(0, 0, angleZ))) as GameObject;
        bullet.GetComponent<Rigidbody2D>().AddForce(dir.normalized * force);
        BulletEnemyController _BulletEnemyController = bullet.GetComponent<BulletEnemyController>();
        _BulletEnemyController.damageBl = damageBullet;
        _BulletEnemyController._hitTarget = GetComponent<HitTargetController>();

        Destroy(bullet, 0.6f);
    }

    public void LoadBulletEnemyDropTarget(string name, Vector3 pos,float posDropY)
    {
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), pos, Quaternion.identity) as GameObject;
        BulletEnemyController _BulletEnemyController = bullet.GetComponent<BulletEnemyController>();
        _BulletEnemyController.damageBl = damageBullet;
        _BulletEnemyController._hitTarget = GetComponent<HitTargetController>();
        // posDropY is passed on to the bullet's DropY only after its damage and hit target are
        // set.
        _BulletEnemyController.DropY(posDropY);
    }

    public void LoadBulletEnemyOnTarget(string name, Vector3 pos)
    {
        GameObject bullet = Instantiate(Resources.Load("BulletOther/" + name), pos, Quaternion.identity) as GameObject;
        BulletEnemyController _BulletEnemyController = bullet.GetComponent<BulletEnemyController>();
        _BulletEnemyController.damageBl = damageBullet;
        _BulletEnemyController._hitTarget = GetComponent<HitTargetController>();
    }

    public void LoadEffectAttackEnemy(string name, Vector3 pos)
    {
        GameObject eff = Instantiate(Resources.Load("BulletOther/" + name), transform.position + pos, Quaternion.identity) as GameObject;
        // Mirrored to face left and not parented, so it stays where it was spawned.
        eff.transform.localScale = new Vector3(-1, 1, 1);
    }
}

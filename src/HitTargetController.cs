/*
 * Applies area damage and healing around a unit by scanning the shared GameManager.AllEnemies and
 * GameManager.Allies lists and calling each target's hit or buff method. Awake caches one opposing
 * base, chosen by isEnenmy, and each damage method then also tests that base with the same range
 * rule it uses for units. The KillEnemy variants hit enemies and the monster base, while the
 * KillAllies variants hit allied units, the player character and the player's base. The variants
 * differ only in the range test: a circle limited to one facing, a full circle, a distance band,
 * or a circle around a given explosion point.
 */
using UnityEngine;

public class HitTargetController : MonoBehaviour
{
    /// <summary>
    /// Read only in Awake, so it must be set on the prefab or in the inspector before the object
    /// wakes; true caches the player's base as the target, false caches the monster base.
    /// </summary>
    public bool isEnenmy;

    private GameObject MyHouseObj;
    private GameObject MonsterHouseObj;

    private Transform _transMyHouse;
    private Transform _transMonsterHouse;

    private MyHouse _myHouse;
    private MonsterHouse _monsterHouse;

    /// <summary>
    /// Only one of the two base references is filled. The enemy-damaging methods touch the base
    /// only when _monsterHouse is set, and the ally-damaging methods only when _myHouse is set. So
    /// a player-side attacker never damages the player's base, and a missing MonsterHouse-tagged
    /// object just makes its attacks skip the base.
    /// </summary>
    private void Awake()
    {
        if (isEnenmy)
        {
            MyHouseObj = GameObject.FindGameObjectWithTag("MyHouse");
            _myHouse = MyHouseObj.GetComponent<MyHouse>();
            _transMyHouse = MyHouseObj.transform;
        }
        else
        {
            MonsterHouseObj = GameObject.FindGameObjectWithTag("MonsterHouse");
            if (MonsterHouseObj != null)
            {
                _monsterHouse = MonsterHouseObj.GetComponent<MonsterHouse>();
                _transMonsterHouse = MonsterHouseObj.transform;
            }
        }
    }

    /// <summary>
    /// Same facing rule as KillEnemy, plus a height filter, and hits always report isBullet as
    /// true. Example: attacker at x=0, distanceAttack 6, isright true, Up false: a ground enemy at
    /// (4,3) is 5 away and at x&gt;=0, so it is hit; a flying enemy there is skipped, and so is any
    /// enemy at x=-2.
    /// </summary>
    public void KillEnemyGun(float distanceAttack, int dmg, bool Up, bool isright)
    {
        // Null entries are skipped, so destroyed enemies left in the list do no harm; the list is
        // walked by index on each call.
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                float tempDistance = Vector2.Distance(this.transform.position, _transEnemy.position);
                // Left-facing takes only enemies strictly left of the attacker. The right-facing
                // branch below uses >=, so an enemy at exactly the same x counts as being on the
                // right.
                if (tempDistance < distanceAttack
                            && _transEnemy.position.x < this.transform.position.x
                            && (isright == false))
                {
                    // Up hits only flying enemies and !Up only ground enemies, so a single shot
                    // never reaches both.
                    if (Up && _tempEnemy.isFly || !Up && !_tempEnemy.isFly)
                    {
                        _tempEnemy.get_hitPlayer(dmg, true);
                    }
                }
                else if (tempDistance < distanceAttack
                         && (_transEnemy.position.x >= this.transform.position.x)
                         && (isright == true))
                {
                    if (Up && _tempEnemy.isFly || !Up && !_tempEnemy.isFly)
                    {
                        _tempEnemy.get_hitPlayer(dmg, true);
                    }
                }
            }
        }

        // The base is tested only for right-facing attacks, and the height filter does not apply
        // to it.
        if (_monsterHouse != null)
        {
            if (Vector2.Distance(this.transform.position, _transMonsterHouse.position) < distanceAttack
                && (_transMonsterHouse.position.x >= this.transform.position.x)
                && (isright == true))
            {
                _monsterHouse.get_hit(dmg);
            }
        }
    }

    /// <summary>
    /// Damages every enemy closer than distanceAttack on the side given by isright and passes
    /// isBullet through to the enemy. The monster base is hit only when the attack faces right and
    /// the base lies at or right of the attacker.
    /// </summary>
    public void KillEnemy(float distanceAttack, int dmg, bool isBullet, bool isright)
    {

        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                float tempDistance = Vector2.Distance(this.transform.position, _transEnemy.position);
                if (tempDistance < distanceAttack
                            && _transEnemy.position.x < this.transform.position.x
                            && (isright == false))
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
                else if (tempDistance < distanceAttack
                         && (_transEnemy.position.x >= this.transform.position.x)
                         && (isright == true))
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
            }
        }

        if (_monsterHouse != null)
        {
            if (Vector2.Distance(this.transform.position, _transMonsterHouse.position) < distanceAttack
                && (_transMonsterHouse.position.x >= this.transform.position.x)
                && (isright == true))
            {
                _monsterHouse.get_hit(dmg);
            }
        }

    }

    /// <summary>
    /// Full circle around the attacker with no facing test, so enemies and the base on either side
    /// are hit whenever the distance is under distanceAttack.
    /// </summary>
    public void KillEnemy2Dir(float distanceAttack, int dmg, bool isBullet)
    {

        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                float tempDistance = Vector2.Distance(this.transform.position, _transEnemy.position);
                if (tempDistance < distanceAttack)
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
            }
        }

        if (_monsterHouse != null)
        {
            if (Vector2.Distance(this.transform.position, _transMonsterHouse.position) < distanceAttack)
            {
                _monsterHouse.get_hit(dmg);
            }
        }
    }

    /// <summary>
    /// Hits only targets inside an open distance band on the chosen side. With min 2 and max 6, a
    /// target exactly 2 or 6 away is missed and one 4 away is hit. A min of 0 behaves like
    /// KillEnemy except that a target at distance 0 is excluded.
    /// </summary>
    public void KillEnemyRegion(float distanceAttackmin, float distanceAttackmax, int dmg, bool isBullet, bool isright)
    {

        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                float tempDistance = Vector2.Distance(this.transform.position, _transEnemy.position);
                if (tempDistance > distanceAttackmin
                    && tempDistance < distanceAttackmax
                            && _transEnemy.position.x < this.transform.position.x
                            && (isright == false))
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
                else if (tempDistance > distanceAttackmin
                         && tempDistance < distanceAttackmax
                         && (_transEnemy.position.x >= this.transform.position.x)
                         && (isright == true))
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
            }
        }

        // As in KillEnemy, only a right-facing attack hits the base.
        if (_monsterHouse != null)
        {
            float tempDistance = Vector2.Distance(this.transform.position, _transMonsterHouse.position);
            if (tempDistance > distanceAttackmin
                    && tempDistance < distanceAttackmax
                    && (_transMonsterHouse.position.x >= this.transform.position.x)
                    && (isright == true))
            {
                _monsterHouse.get_hit(dmg);
            }
        }

    }

    /// <summary>
    /// The range is measured from posExplode instead of from this object, so a projectile or effect
    /// can supply its own center. No facing test is applied.
    /// </summary>
    public void KillEnemyExplode(Transform posExplode, float distanceAttack, int dmg, bool isBullet)
    {
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                float tempDistance = Vector2.Distance(posExplode.position, _transEnemy.position);
                if (tempDistance < distanceAttack)
                {
                    _tempEnemy.get_hitPlayer(dmg, isBullet);
                }
            }
        }

        if (_monsterHouse != null)
        {
            if (Vector2.Distance(posExplode.position, _transMonsterHouse.position) < distanceAttack)
            {
                _monsterHouse.get_hit(dmg);
            }
        }

    }

    /// <summary>
    /// Heals allies within distanceAttack of posBuff, with the edge included (&lt;=), unlike the
    /// damage methods' strict &lt;. A UnitController is preferred; any ally without one is treated
    /// as the player and must carry a PlayerController.
    /// </summary>
    public void BuffHpAllies(Transform posBuff, float distanceAttack, int hp)
    {
        for (int i = 0; i < GameManager.Allies.Count; i++)
        {
            if (GameManager.Allies[i] != null)
            {
                Transform _transAllies = GameManager.Allies[i].transform;
                if (Vector2.Distance(posBuff.position, _transAllies.position) <= distanceAttack)
                {
                    if (GameManager.Allies[i].GetComponent<UnitController>() != null)
                    {
                        GameManager.Allies[i].GetComponent<UnitController>().Buff(hp);
                    }
                    else
                    {
                        GameManager.Allies[i].GetComponent<PlayerController>().Buff(hp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enemy-side melee with no facing parameter: it always hits allies and the player's base lying
    /// at or left of the attacker. Units take get_hit and the player takes get_hitEnemy, and the
    /// same split repeats in every KillAllies variant.
    /// </summary>
    public void KillAllies(float distanceAttack, int dmg)
    {

        for (int i = 0; i < GameManager.Allies.Count; i++)
        {
            if (GameManager.Allies[i] != null)
            {
                Transform _transAllies = GameManager.Allies[i].transform;
                if ((Vector2.Distance(this.transform.position, _transAllies.position) < distanceAttack
                    && (_transAllies.position.x <= this.transform.position.x)))
                {
                    if (GameManager.Allies[i].GetComponent<UnitController>() != null)
                    {
                        GameManager.Allies[i].GetComponent<UnitController>().get_hit(dmg);
                    }
                    else
                    {
                        GameManager.Allies[i].GetComponent<PlayerController>().get_hitEnemy(dmg);
                    }
                }
            }
        }

        if (_myHouse != null)
        {
            if ((Vector2.Distance(this.transform.position, _transMyHouse.position) < distanceAttack
               && (_transMyHouse.position.x <= this.transform.position.x)))
            {
                _myHouse.get_hitEnemy(dmg);
            }
        }
    }

    /// <summary>
    /// Same targets as KillAllies but over the full circle, so allies on the right are hit too.
    /// </summary>
    public void KillAllies2Dir(float distanceAttack, int dmg)
    {
        for (int i = 0; i < GameManager.Allies.Count; i++)
        {
            if (GameManager.Allies[i] != null)
            {
                Transform _transAllies = GameManager.Allies[i].transform;
                if ((Vector2.Distance(this.transform.position, _transAllies.position) < distanceAttack))
                {
                    if (GameManager.Allies[i].GetComponent<UnitController>() != null)
                    {
                        GameManager.Allies[i].GetComponent<UnitController>().get_hit(dmg);
                    }
                    else
                    {
                        GameManager.Allies[i].GetComponent<PlayerController>().get_hitEnemy(dmg);
                    }
                }
            }
        }

        if (_myHouse != null)
        {
            if ((Vector2.Distance(this.transform.position, _transMyHouse.position) < distanceAttack))
            {
                _myHouse.get_hitEnemy(dmg);
            }
        }
    }

    /// <summary>
    /// Open band min &lt; distance &lt; max, restricted like KillAllies to targets at or left of
    /// the attacker.
    /// </summary>
    public void KillAlliesRegion(float distanceAttackmin, float distanceAttackmax, int dmg)
    {

        for (int i = 0; i < GameManager.Allies.Count; i++)
        {
            if (GameManager.Allies[i] != null)
            {
                Transform _transAllies = GameManager.Allies[i].transform;
                float tempDistance = Vector2.Distance(this.transform.position, _transAllies.position);

                if (tempDistance > distanceAttackmin && tempDistance < distanceAttackmax
                    && (_transAllies.position.x <= this.transform.position.x))
                {
                    if (GameManager.Allies[i].GetComponent<UnitController>() != null)
                    {
                        GameManager.Allies[i].GetComponent<UnitController>().get_hit(dmg);
                    }
                    else
                    {
                        GameManager.Allies[i].GetComponent<PlayerController>().get_hitEnemy(dmg);
                    }
                }
            }
        }

        if (_myHouse != null)
        {
            float tempDistance = Vector2.Distance(this.transform.position, _transMyHouse.position);
            if (tempDistance > distanceAttackmin && tempDistance < distanceAttackmax
               && (_transMyHouse.position.x <= this.transform.position.x))
            {
                _myHouse.get_hitEnemy(dmg);
            }
        }
    }

    /// <summary>
    /// Circle around posExplode on both sides; the isBullet parameter is not passed on to any
    /// target here.
    /// </summary>
    public void KillAlliesExplode(Transform posExplode, float distanceAttack, int dmg, bool isBullet)
    {
        for (int i = 0; i < GameManager.Allies.Count; i++)
        {
            if (GameManager.Allies[i] != null)
            {
                Transform _transAllies = GameManager.Allies[i].transform;
                if (Vector2.Distance(posExplode.position, _transAllies.position) < distanceAttack)
                {
                    if (GameManager.Allies[i].GetComponent<UnitController>() != null)
                    {
                        GameManager.Allies[i].GetComponent<UnitController>().get_hit(dmg);
                    }
                    else
                    {
                        GameManager.Allies[i].GetComponent<PlayerController>().get_hitEnemy(dmg);
                    }
                }
            }
        }

        if (_myHouse != null)
        {
            if (Vector2.Distance(posExplode.position, _transMyHouse.position) < distanceAttack)
            {
                _myHouse.get_hitEnemy(dmg);
            }
        }

    }

    /// <summary>
    /// Heals enemies within the radius of posBuff, edge included, through EnemyController.Buff.
    /// </summary>
    public void BuffHpEnemies(Transform posBuff, float distanceAttack, int hp)
    {
        for (int i = 0; i < GameManager.AllEnemies.Count; i++)
        {
            if (GameManager.AllEnemies[i] != null)
            {
                Transform _transEnemy = GameManager.AllEnemies[i].transform;
                EnemyController _tempEnemy = GameManager.AllEnemies[i].GetComponent<EnemyController>();
                if (Vector2.Distance(posBuff.position, _transEnemy.position) <= distanceAttack)
                {
                    _tempEnemy.Buff(hp);
                }
            }
        }
    }

}

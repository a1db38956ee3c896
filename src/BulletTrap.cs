using UnityEngine;

/// <summary>
/// The trap tower's shot, spawned on its target: after a short fuse it explodes there through the
/// tower, which deals the tower's damage around it.
/// </summary>
public class BulletTrap : MonoBehaviour
{
    public TowerTrap _towerTrap;
    private float radiusExplode = 1.5f;

    void Start()
    {
        Invoke("Explode", 0.3f);
    }

    void Explode()
    {
        if (_towerTrap != null)
        {
            _towerTrap.AttackExpldode(transform, radiusExplode);
        }
        Destroy(gameObject);
    }
}

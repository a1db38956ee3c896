using UnityEngine;

/// <summary>
/// The special weapon's shot: flies to the touched point and hurts the enemies around it there,
/// as a bullet.
/// </summary>
public class BulletSpecial : MonoBehaviour
{
    public int damage;
    private float speed = 25f;
    private float radius = 1.5f;
    private Vector3 target;
    private bool isRun;

    public void AnimRun(Vector3 _target)
    {
        target = _target;
        target.z = transform.position.z;
        isRun = true;
    }

    void Update()
    {
        if (!isRun)
        {
            return;
        }
        Vector3 offset = target - transform.position;
        float step = speed * Time.deltaTime;
        if (offset.magnitude <= step)
        {
            transform.position = target;
            isRun = false;
            HitEnemies();
            Destroy(gameObject);
        }
        else
        {
            transform.position += offset.normalized * step;
        }
    }

    void HitEnemies()
    {
        // A copy, since an enemy killed here may leave the list.
        GameObject[] enemies = GameManager.AllEnemies.ToArray();
        for (int i = 0; i < enemies.Length; i++)
        {
            GameObject enemy = enemies[i];
            if (enemy != null && Vector2.Distance(enemy.transform.position, target) < radius)
            {
                enemy.GetComponent<EnemyController>().get_hitPlayer(damage, true);
            }
        }
    }
}

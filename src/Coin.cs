using UnityEngine;

/// <summary>
/// A coin dropped by an enemy: launched up, and collected once it has fallen back to the height
/// it was spawned at.
/// </summary>
public class Coin : MonoBehaviour
{
    public int value = 5;

    private Rigidbody2D body;
    private float startY;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        startY = transform.position.y;
    }

    void Update()
    {
        if (body.velocity.y < 0 && transform.position.y <= startY)
        {
            Collect();
        }
    }

    void Collect()
    {
        GameManager.totalCoin += value;
        EventManager.TriggerEvent("GetCoin", null, null);
        Destroy(gameObject);
    }
}

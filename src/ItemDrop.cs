/*
 * Gives a dropped item its sprite, a random launch and a fade-out, then destroys it. Start picks
 * the sprite from type and index, draws a roll from 0 to 99 and chooses one of three launch
 * styles. Two styles start fading at once; the third grows with a DOTween scale and fades only
 * after spawning Eff. The fade runs through changeColor re-invoking itself until alpha drops below
 * zero.
 */
using UnityEngine;
using DG.Tweening;

public class ItemDrop : MonoBehaviour
{
    private int random;
    public int type;
    public int index;

    private float alpha = 1;
    public GameObject Eff;

    private BoxCollider2D box2D;
    private Rigidbody2D rigi;
    private SpriteRenderer Img;

    /// <summary>
    /// Rows are indexed by type (0–11) and columns by index (0–2), giving the sprite name under
    /// Resources/ItemDrop; values outside those ranges throw in Start.
    /// </summary>
    private string[][] nameItem =
    {   new string[] {"0_0", "0_1", "0_2"},
        new string[] {"1_0", "1_1", "1_2"},
        new string[] {"2_0", "2_1", "2_2"},
        new string[] {"3_0", "3_1", "3_2"},
        new string[] {"4_0", "4_1", "4_2"},
        new string[] {"5_0", "5_1", "5_2"},
        new string[] {"6_0", "6_1", "6_2"},
        new string[] {"7_0", "7_1", "7_2"},
        new string[] {"8_0", "8_1", "8_2"},
        new string[] {"9_0", "9_1", "9_2"},
        new string[] {"10_0", "10_1", "10_2"},
        new string[] {"11_0", "11_1", "11_2"} };

    // Use this for initialization
    private void Start()
    {
        rigi = this.GetComponent<Rigidbody2D>();
        Img = this.GetComponent<SpriteRenderer>();
        box2D = this.GetComponent<BoxCollider2D>();
        // The integer overload of Random.Range excludes its top, so the tilt is a whole degree
        // from 30 to 299.
        this.transform.rotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(30, 300)));
        Img.sprite = Resources.Load<Sprite>("ItemDrop/" + nameItem[type][index]);
        random = UnityEngine.Random.Range(0, 100);
        // 60% of drops (roll 0–59) pop upward with their collider on; 25% (60–84) take a lower arc
        // with the collider off; 15% (85–99) are thrown harder and mostly sideways.
        if (random < 60)
        {
            rigi.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(0.8f, 1.2f)) * 350f);
            box2D.enabled = true;
            changeColor();
        }
        else if (random < 85)
        {
            rigi.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.4f), UnityEngine.Random.Range(0.7f, 0.9f)) * 350f);
            // With the collider off the item is not stopped by anything below it and gets no
            // platform bounce.
            box2D.enabled = false;
            changeColor();
        }
        else
        {
            rigi.AddForce(new Vector2(UnityEngine.Random.Range(-0.4f, 0.1f), UnityEngine.Random.Range(-0.01f, 0.4f)) * 900f);
            // This branch leaves box2D as the prefab set it. The item grows to 1.8× over 0.6 s,
            // and only then does CreateEff spawn Eff and start the fade.
            this.transform.DOScale(1.8f, 0.6f).OnComplete(CreateEff);
        }
    }

    /// <summary>
    /// Each call lowers alpha by 0.025 and schedules the next one 0.05 s later. Starting from 1,
    /// about 40 steps are needed to go below zero, so the fade lasts roughly 2 seconds before the
    /// object is destroyed.
    /// </summary>
    private void changeColor()
    {
        alpha -= 0.025f;
        this.Invoke("changeColor", 0.05f);
        Img.color = new Color(1, 1, 1, alpha);
        if (alpha < 0)
        {
            this.CancelInvoke("changeColor");
            Destroy(this.gameObject);
        }
    }

    private void CreateEff()
    {
        Instantiate(Eff, this.transform.position, Quaternion.identity);
        changeColor();
    }

    /// <summary>
    /// Landing on a Platform-tagged collider pushes the item back up, giving a small bounce.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D col)
    {
        if (col.gameObject.tag == "Platform")
        {
            rigi.AddForce(Vector2.up * 150);
        }
    }
}

/*
 * Holds the player's base health, sized from GameManager.levelTower[0], and reports a loss to
 * UIGamePlay the first time health reaches zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyHouse : MonoBehaviour
{
    public Image clipHealthHouse;
    public float healthMaxHouse;
    private float currentHealthHouse;
    private bool isExplode = false;

    public UIGamePlay _UIGamePlay;

    private void Start()
    {
        // Example: tower level 3 gives 3 × 2200 = 6600 health.
        healthMaxHouse = GameManager.levelTower[0] * 2200;

        currentHealthHouse = healthMaxHouse;
    }

    public void get_hitEnemy(int damage)
    {
        currentHealthHouse -= damage;

        clipHealthHouse.fillAmount = currentHealthHouse / healthMaxHouse;
        if (currentHealthHouse <= 0 && isExplode == false)
        {
            isExplode = true;
            this.GetComponent<Collider2D>().enabled = false;
            _UIGamePlay.LoseHouse();
        }
    }

    /// <summary>
    /// Returns false once health drops below half of the maximum; exactly half still returns true.
    /// </summary>
    public bool checkHpHouse()
    {
        bool tempCheck = true;
        if (currentHealthHouse / healthMaxHouse < 0.5f)
        {
            tempCheck = false;
        }
        return tempCheck;
    }

}

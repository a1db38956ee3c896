/*
 * Holds the monster base's health and ends the stage when the base is destroyed. Start scales
 * maximum health with GameManager.stage, and get_hit subtracts damage, updates the health bar and
 * triggers the outcome once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MonsterHouse : MonoBehaviour
{
    public float healthMaxHouse;
    private float currentHealthHouse;
    public Image clipHealthHouse;
    private bool isExplode = false;

    private int Heso;
    private int crrStage;

    public UIGamePlay _UIGamePlay;

    public SpawnEnemy _SpawnEnemy;

    // Use this for initialization
    void Start()
    {
        crrStage = GameManager.stage;
        // Heso grows by 1 every 10 stages. Example: stage 12 gives Heso 2 and 5000 + 5000·12·2 =
        // 125000 health; stage 0 gives 5000.
        Heso = crrStage / 10 + 1;
        healthMaxHouse = 5000 + 5000 * crrStage * Heso;

        if (crrStage >= 5)
        {
            // Destroy missions ((stage + 1) % 5 == 4, as in SpawnEnemy) from stage 8 on get half the
            // health.
            if ((crrStage + 1) % 5 == 4)
            {
                healthMaxHouse = healthMaxHouse / 2;
            }
        }
        currentHealthHouse = healthMaxHouse;
    }

    public void get_hit(int damage)
    {
        currentHealthHouse -= damage;
        clipHealthHouse.fillAmount = currentHealthHouse / healthMaxHouse;

        // isExplode makes the outcome fire only once, even if hits keep arriving before the object
        // is deactivated.
        if (currentHealthHouse <= 0 && isExplode == false)
        {
            isExplode = true;
            this.GetComponent<Collider2D>().enabled = false;
            // A win is shown only when (stage+1) is not a multiple of 5 and the stage is below 75.
            // Stages such as 4 and 9, and every stage from 75 on, hand over to
            // SpawnEnemy.AfterMonterHouseExplode instead.
            if (((crrStage + 1) % 5 != 0 ) && (crrStage < 75))
            {
                _UIGamePlay.Win();
            }
            else
            {
                _SpawnEnemy.AfterMonterHouseExplode();
            }
            this.gameObject.SetActive(false);
        }
    }
}

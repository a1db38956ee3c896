/*
 * Spawns the current stage's enemies and tracks the kill mission. Start splits
 * GameManager.DataEnemy for the stage into regular ids (below 12) and a boss id, then picks one of
 * three modes. Boss stages spawn endlessly and release the boss after 60 s, and destroy stages
 * spawn endlessly. Normal stages spawn up to MaxEnemy[stage] and call UIGamePlay.Win once that
 * many kills arrive through the "EnemyKiller" event. The endless loops stop once
 * GameManager.isStop is set.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SpawnEnemy : MonoBehaviour
{
    GameObject enemy;
    public GameObject Player;
    public UIGamePlay _UIGamePlay;
    public Text textCount;
    Vector3 PosInstance;
    int countEnemyOneStage;
    int idEnemy;
    int IDBoss;
    int countEnemyDie;
    int countEnemyInstance;
    int crrstage;
    bool isNormal;
    bool win;

    /// <summary>
    /// Kill target per stage index, read as MaxEnemy[GameManager.stage]; it holds 90 entries,
    /// covering stages 0–89.
    /// </summary>
    int[] MaxEnemy = new int[]
    {
        20,28,33,36,36,
        39,39,42,42,45,
        45,48,48,52,52,
        52,54,54,56,56,

        56,59,59,59,62,
        64,64,68,68,70,
        70,73,73,76,76,
        79,79,82,82,86,

        86,88,88,92,92,
        92,95,95,96,98,
        101,105,108,110,112,
        115,118,124,128,130,

        130,132,135,136,139,
        139,144,149,152,155,
        158,163,168,172,176,
        176,178,180,185,189,

        192,199,200,202,205,
        210,220,230,240,250,
    };

    private void OnEnable()
    {
        EventManager.RegisterListener("EnemyKiller", new UnityAction<EventParam>(EnemyDeath));
    }
    private void OnDisable()
    {
        EventManager.RemoveListener("EnemyKiller", new UnityAction<EventParam>(EnemyDeath));
    }

    void EnemyDeath(EventParam param)
    {
        countEnemyDie++;
        SetText();
    }

    void SetText()
    {
        if (isNormal)
        {
            textCount.text = ScriptLocalization.Get("UIText/GamePlay_Mission_KillEnemies") + ": " + countEnemyDie.ToString() + "/" + MaxEnemy[crrstage].ToString();
            // The win flag keeps Win from firing again when more kills arrive after the target.
            if (countEnemyDie >= MaxEnemy[crrstage]&&!win)
            {
                _UIGamePlay.Win();
                win = true;
            }
        }
    }
    void Start()
    {
        crrstage = GameManager.stage;
        // Every id of 12 or more overwrites IDBoss, so the last such entry becomes the boss.
        for (int i = 0; i < GameManager.DataEnemy[crrstage].Length; i++)
        {
            if (GameManager.DataEnemy[crrstage][i] < 12)
            {
                countEnemyOneStage++;
            }
            else
            {
                IDBoss = GameManager.DataEnemy[crrstage][i];
            }
        }
        // Worked: stage 4 gives 5 % 5 == 0, a boss stage; stage 3 gives 4 % 5 == 4, a destroy
        // stage; stage 0 is normal with a target of 20. Stages 75 and up are always boss stages.
        if ((crrstage + 1) % 5 == 0 || crrstage >= 75)
        {
            Invoke("SinhBoss", 60);
            textCount.text = ScriptLocalization.Get("UIText/GamePlay_Mission_KillBoss");
            isNormal = false;
            Instance1();
        }
        else
        {
            if ((crrstage + 1) % 5 == 4)
            {
                textCount.text = ScriptLocalization.Get("UIText/GamePlay_Mission_Destroy");
                isNormal = false;
                Instance1();
            }
            else
            {
                textCount.text = ScriptLocalization.Get("UIText/GamePlay_Mission_KillEnemies") + ": " + countEnemyDie.ToString() + "/" + MaxEnemy[crrstage].ToString();
                isNormal = true;
                Instance();
            }
        }
    }
    /// <summary>
    /// Replaces the pending 60-second timer so the boss appears only once, right away; once the
    /// timer has fired, the boss is already out.
    /// </summary>
    public void AfterMonterHouseExplode()
    {
        if (IsInvoking("SinhBoss"))
        {
            CancelInvoke("SinhBoss");
            SinhBoss();
        }
    }
    void Instance()
    {
        // On stage 0, with a target of 20, SinhCon runs 20 times; the extra id 10 units from
        // SinhPlus are not counted in countEnemyInstance.
        if (countEnemyInstance < MaxEnemy[crrstage])
        {
            SinhCon();
            Invoke("Instance", Random.Range(1.4f, 2.2f));
        }
        else
        {
            CancelInvoke("Instance");
        }

    }
    void Instance1()
    {
        if (!GameManager.isStop)
        {
            SinhCon();
            Invoke("Instance1", Random.Range(1.4f, 2.25f));
        }
        else
        {
            CancelInvoke("Instance1");
        }

    }
    void SinhCon()
    {
        // The random index covers only the first countEnemyOneStage entries, so regular ids must
        // come before boss ids in DataEnemy.
        idEnemy = GameManager.DataEnemy[crrstage][Random.Range(0, countEnemyOneStage)];
        // x is random between 5 units ahead of the player and 38; every enemy from here spawns on
        // the ground line y = -1.8.
        enemy = Instantiate(Resources.Load("Enemies/" + idEnemy) as GameObject, new Vector3(Random.Range(Player.transform.position.x + 5, 38), -1.8f, 0), Quaternion.identity);
        enemy.GetComponent<EnemyController>()._UIGamePlay = _UIGamePlay;
        GameManager.AllEnemies.Add(enemy);
        // Enemy id 9 brings two id 10 enemies near the right edge, at x 36 and 35.
        if (idEnemy == 9)
        {
            SinhPlus(10, new Vector3(36, -1.8f, 0));
            SinhPlus(10, new Vector3(35, -1.8f, 0));
        }
        countEnemyInstance++;
    }
    public void SinhPlus(int idEne, Vector3 pos)
    {
        enemy = Instantiate(Resources.Load("Enemies/" + idEne) as GameObject, pos, Quaternion.identity);
        enemy.GetComponent<EnemyController>()._UIGamePlay = _UIGamePlay;
        GameManager.AllEnemies.Add(enemy);
    }
    void STogetherBoss()
    {
        if (!GameManager.isStop)
        {
            SinhCon();
            Invoke("STogetherBoss", Random.Range(2f, 3));
        }
        else
        {
            CancelInvoke("STogetherBoss");
        }
    }
    void SinhBoss()
    {
        // Stops the pre-boss stream and replaces it with a slower one, every 2–3 s instead of
        // 1.4–2.25 s.
        CancelInvoke("Instance1");
        STogetherBoss();
        enemy = Instantiate(Resources.Load("Enemies/" + IDBoss) as GameObject, new Vector3(Random.Range(Player.transform.position.x + 3, 38), -1.8f, 0), Quaternion.identity);
        enemy.GetComponent<EnemyController>()._UIGamePlay = _UIGamePlay;
        GameManager.AllEnemies.Add(enemy);
    }
}

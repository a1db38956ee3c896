/*
 * Spawns the player's sword, skill and gun prefabs from Resources and tracks gun ammunition. Sword
 * and master attack effects are chosen by attack index and sword id and placed at offsets from the
 * player; when the player faces left, x offsets are negated and scale is flipped. Each gun shot
 * spends one bullet unless the PlayerController reports power mode. Start begins a once-per-second
 * Invoke loop that regains one bullet, up to the gun's maximum. Each ammo change ends in
 * Checkbangdan, which redraws the icon row and the count text, and the gun and sword ids read from
 * GameManager at Start can later be replaced through TinhLaiBullet and SetAgainIdSword.
 */
using UnityEngine;
using UnityEngine.UI;

public class EffectPlayerController : MonoBehaviour {
    /// <summary>
    /// Only decides which sword effect variant LoadEffAttack loads: values below 3 pick variant 0,
    /// all others variant 1.
    /// </summary>
    private int idSword;
    private int idGun;
    private int typePlayer;
    /// <summary>
    /// Current ammo, kept between 0 and GameManager.maxBulletGun[idGun]: shots lower it only while
    /// it is above zero, and TinhBullet raises it only while it is below the maximum.
    /// </summary>
    private int countBullet;
    /// <summary>
    /// Copied into each BulletController spawned by LoadBulletStraight and LoadBulletUp; the laser
    /// methods don't pass it on.
    /// </summary>
    public int damageBullet;

    /// <summary>
    /// Ammo icons; Checkbangdan turns on the first N of them, with N from 0 to 10, so entries past
    /// the tenth are always hidden.
    /// </summary>
    public GameObject[] bulletGunAll;
    public Text textCountBullet;
    /// <summary>
    /// Supplies isPower, which makes shots free, and _HitTarget, which is handed to skills.
    /// </summary>
    public PlayerController _playerCon;

    private Transform _trans;
    // Use this for initialization
    void Awake () {
        // Cached before Start runs and used as the origin, and often the parent, for every spawned
        // object.
        _trans = transform;
    }
	void Start () {
        idSword = GameManager.idSword;
        idGun = GameManager.idGun;
        typePlayer = GameManager.idHero;
        // Starts with a full magazine for the selected gun.
        countBullet = GameManager.maxBulletGun[idGun];
        // TinhBullet reschedules itself, so this one call keeps ammo regenerating once per second
        // from here on.
        Invoke("TinhBullet", 1);
        
    }

    public void ShowEffectAttack(int _idAttack,bool isright)
    {
        LoadEffAttack(_idAttack, isright);
    }

    void LoadEffAttack(int _idAttack, bool isright)
    {
        int _id;
        // rate mirrors the x offset: +1 when facing right, -1 when facing left.
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        if (idSword < 3)
        {
            _id = 0;
        }
        else
        {
            _id = 1;
        }

        // The prefab name is built as EffSword/Eff{attack}Sword{variant}; for example, attack 2
        // with idSword 4 loads EffSword/Eff2Sword1.
        Transform _eff = (Instantiate(Resources.Load("EffSword/Eff"+ _idAttack+"Sword"+_id), _trans.position, Quaternion.identity) as GameObject).transform;
        // Each attack index has its own offset; attack 2 facing left gives (-2.5, 0.75) from the
        // player. Indices outside 0 to 4 leave the effect at the player's position.
        switch (_idAttack)
        {
            case 0:
                _eff.position = _trans.position + new Vector3(0.75f * rate, 0.6f);
                break;
            case 1:
                _eff.position = _trans.position + new Vector3(0.75f * rate, 0.2f);
                break;
            case 2:
                _eff.position = _trans.position + new Vector3(2.5f * rate, 0.75f);
                break;
            case 3:
                _eff.position = _trans.position + new Vector3(2.1f * rate, 0.9f);
                break;
            case 4:
                _eff.position = _trans.position + new Vector3(2.25f * rate, 0.4f);
                break;
        }
        // Mirrors the effect horizontally; it is not parented, so it stays where it was spawned
        // when the player moves.
        if (!isright)
        {
            _eff.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void ShowEffectMasterAttack(int _idAttack, bool isright)
    {
        LoadEffAttackMaster(_idAttack, isright);
    }

    void LoadEffAttackMaster(int _idAttack, bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }

        // Same placement scheme as LoadEffAttack, but with one prefab per attack index,
        // EffSword/Eff{attack}Master, whatever the sword id, and with larger offsets.
        Transform _eff = (Instantiate(Resources.Load("EffSword/Eff" + _idAttack + "Master"), _trans.position, Quaternion.identity) as GameObject).transform;
        switch (_idAttack)
        {
            case 0:
                _eff.position = _trans.position + new Vector3(2.2f * rate, 1.4f);
                break;
            case 1:
                _eff.position = _trans.position + new Vector3(1 * rate, 1);
                break;
            case 2:
                _eff.position = _trans.position + new Vector3(2.2f * rate, 1.75f);
                break;
            case 3:
                _eff.position = _trans.position + new Vector3(3.5f * rate, 0.8f);
                break;
            case 4:
                _eff.position = _trans.position + new Vector3(4 * rate, 2.2f);
                break;
        }
        if (!isright)
        {
            _eff.localScale = new Vector3(-1, 1, 1);
        }
    }

    public void SetAgainIdSword(int _idSword)
    {
        // Only affects sword effects spawned after this call.
        idSword = _idSword;
    }
    public void TinhLaiBullet(int _idGun)
    {
        idGun = _idGun;
        // Switching gun refills ammo to the new gun's maximum; the icons and text catch up on the
        // next TinhBullet tick, within a second.
        countBullet = GameManager.maxBulletGun[idGun];

    }
    void TinhBullet()
    {
        // One regen tick: adds a bullet only below the max, redraws the ammo UI every time even
        // when full, then schedules the next tick one second later.
        if (countBullet< GameManager.maxBulletGun[idGun])
        {
            countBullet++;
        }
        Checkbangdan();
        Invoke("TinhBullet", 1);
    }

    void Checkbangdan()
    {
        float percen;
        int idanhien = 0;
        // The float cast avoids integer division, which would give 0 for any count below the max.
        percen = (float)countBullet / GameManager.maxBulletGun[idGun];
        // Exactly full shows all 10 icons; otherwise the first threshold the fraction strictly
        // exceeds sets the count. For example, 15/20 = 0.75 passes 0.7 but not 0.8 and shows 7,
        // while 1/20 = 0.05 shows none.
        if (percen == 1)
        {
            idanhien = 10;
        }
        else if (percen > 0.9f)
        {
            idanhien = 9;
        }
        else if (percen > 0.8f)
        {
            idanhien = 8;
        }
        else if (percen > 0.7f)
        {
            idanhien = 7;
        }
        else if (percen > 0.6f)
        {
            idanhien = 6;
        }
        else if (percen > 0.5f)
        {
            idanhien = 5;
        }
        else if (percen > 0.4f)
        {
            idanhien = 4;
        }
        else if (percen > 0.3f)
        {
            idanhien = 3;
        }
        else if (percen > 0.2f)
        {
            idanhien = 2;
        }
        else if (percen > 0.1f)
        {
            idanhien = 1;
        }
        else
        {
            idanhien = 0;
        }
        // Sets every icon each time, so icons left on from an earlier, higher count are switched
        // off.
        for (int i = 0; i < bulletGunAll.Length; i++)
        {
            if (i < idanhien)
            {
                bulletGunAll[i].SetActive(true);
            }
            else
            {
                bulletGunAll[i].SetActive(false);
            }
        }

        // Shows the raw numbers, for example 15/20.
        textCountBullet.text = countBullet + "/" + (GameManager.maxBulletGun[idGun]);
    }


    //Load Skill
    public void LoadSkill(int damage,string name, Vector3 pos, bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        // Spawns BulletPlayer/{name} at pos with its x mirrored by facing, then hands it the
        // damage, the facing and the PlayerController's hit target. Parenting it to the player
        // makes the skill follow the player.
        GameObject skill = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.identity) as GameObject;
        skill.GetComponent<SkillPlayerController>().SetDamage(damage, isright, _playerCon._HitTarget);
        skill.transform.SetParent(_trans);
        // Set after SetParent, which adjusts local scale to keep world scale, so the final local
        // scale is exactly (rate, 1, 1).
        skill.transform.localScale = new Vector3(rate, 1, 1);
    }

    public void LoadEff(float time,string name, Vector3 pos, bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        GameObject eff = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.identity) as GameObject;
        eff.transform.SetParent(_trans);
        eff.transform.localScale = new Vector3(rate, 1, 1);
        // Unlike LoadSkill, this effect carries no damage and removes itself after time seconds.
        Destroy(eff, time);
    }

    public void LoadBulletStraight(string name, Vector3 pos, float force, bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        // With no ammo, nothing spawns and only the error sound plays.
        if (countBullet > 0)
        {
            checkSoundGun();
            // The muzzle effect sits 0.1 units behind the bullet's spawn point along the facing
            // and is parented to the player, so it moves with the gun.
            GameObject _eff = Instantiate(Resources.Load("BulletPlayer/Eff_Gun_" + name), _trans.position + new Vector3((pos.x - 0.1f) * rate, pos.y, pos.z), Quaternion.identity) as GameObject;
            _eff.transform.SetParent(_trans);
            _eff.transform.localScale = new Vector3(rate, 1, 1);
            // The bullet stays unparented so the player's movement does not drag it; a push along
            // ±x sets its speed, and it is destroyed 0.5 s after spawning if still present.
            GameObject bullet = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.identity) as GameObject;
            bullet.GetComponent<Rigidbody2D>().AddForce(Vector2.right * rate * force);
            bullet.GetComponent<BulletController>().damageBl = damageBullet;
            bullet.transform.localScale = new Vector3(rate, 1, 1);
            Destroy(bullet, 0.5f);
            // Power mode fires without spending ammo; the UI is redrawn either way.
            if (!_playerCon.isPower)
            {
                countBullet--;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundGunError();
        }
    }

    public void LoadBulletLaserStraight(string name, Vector3 pos, float force, bool isright)
    {
        Debug.Log("Co vao");
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        if (countBullet > 0)
        {
            checkSoundGun();
           
            // Unlike LoadBulletStraight, the laser is parented to the player, gets no muzzle
            // effect and gets no damage value from this method; it is removed after 0.5 s.
            GameObject laser = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.identity) as GameObject;
            laser.transform.SetParent(_trans);
            laser.transform.localScale = new Vector3(rate, 1, 1);
            Destroy(laser, 0.5f);
            if (!_playerCon.isPower)
            {
                countBullet--;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundGunError();
        }
    }

    public void LoadBulletUp(string name,Vector3 pos,float force,bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        // Fixed upward slope of 0.4 per unit of x. atan2 gives about 21.8° facing right and about
        // 158.2° facing left, and this rotation, not a scale flip, orients both prefabs.
        Vector2 vect = new Vector2(rate, 0.4f);

        float angleZ = Mathf.Atan2(vect.y, vect.x) * Mathf.Rad2Deg;
        if (countBullet > 0)
        {
            checkSoundGun();
            GameObject _eff = Instantiate(Resources.Load("BulletPlayer/Eff_Gun_" + name), _trans.position + new Vector3((pos.x - 0.1f) * rate, pos.y, pos.z), Quaternion.Euler(new Vector3(0, 0, angleZ))) as GameObject;
            _eff.transform.SetParent(_trans);
            GameObject bullet = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.Euler(new Vector3(0, 0, angleZ))) as GameObject;
            // vect is not normalized; its length is about 1.08, so the push is about 8% larger
            // than force.
            bullet.GetComponent<Rigidbody2D>().AddForce(vect * force);
            bullet.GetComponent<BulletController>().damageBl = damageBullet;
            Destroy(bullet, 0.5f);
            if (!_playerCon.isPower)
            {
                countBullet--;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundGunError();
        }
    }

    public void LoadBulletLaserUp(string name, Vector3 pos, float force, bool isright)
    {
        int rate = 1;
        if (!isright)
        {
            rate = -1;
        }
        Vector2 vect = new Vector2(rate, 0.4f);

        float angleZ = Mathf.Atan2(vect.y, vect.x) * Mathf.Rad2Deg;
        if (countBullet > 0)
        {
            checkSoundGun();
           
            // Same angle as LoadBulletUp; the laser is parented to the player and removed after
            // 0.5 s.
            GameObject laser = Instantiate(Resources.Load("BulletPlayer/" + name), _trans.position + new Vector3(pos.x * rate, pos.y, pos.z), Quaternion.Euler(new Vector3(0, 0, angleZ))) as GameObject;
            laser.transform.SetParent(_trans);
            Destroy(laser, 0.5f);
            if (!_playerCon.isPower)
            {
                countBullet--;
            }
            Checkbangdan();
        }
        else
        {
            AudioController.Instance.SoundGunError();
        }
    }

    void checkSoundGun()
    {
        // Gun ids 0 to 5 each have their own sound; any other id fires silently.
        switch (idGun)
        {
            case 0:
                AudioController.Instance.SoundGun1();
                break;
            case 1:
                AudioController.Instance.SoundGun2();
                break;
            case 2:
                AudioController.Instance.SoundGun3();
                break;
            case 3:
                AudioController.Instance.SoundGun4();
                break;
            case 4:
                AudioController.Instance.SoundGun5();
                break;
            case 5:
                AudioController.Instance.SoundGun6();
                break;
            default:
                break;
        }
    }
}

/*
 * Plays one-shot sound effects from a single AudioSource that survives scene loads, with one
 * public method per effect. Each Sound method passes its clip field to Play, which checks the
 * sound setting, fills in a missing clip from Resources, and plays it over whatever is already
 * sounding.
 */
using UnityEngine;

/// <summary>
/// The one persistent sound player. Each Sound method plays its clip once, and nothing plays while
/// the sound setting (GameManager.key_sound) is off.
/// </summary>
public class AudioController : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake. Later copies destroy themselves, so callers reach the
    /// player through this field.
    /// </summary>
    public static AudioController Instance;

    AudioSource source;
    /// <summary>
    /// Clips can be set in the Inspector. Any left empty is loaded by Play from the Sounds folder
    /// under Resources on first use.
    /// </summary>
    public AudioClip btnAll, hurt, gun1, gun2, gun3, gun4;
    public AudioClip gun5, gun6, gunError, attack125, attack3, attack4;
    public AudioClip skill1P1, skill2P1, skill1P2, skill2P2, skill1P3, skill2P3;
    public AudioClip attackUnit1, attackUnit2, attackUnit3, attackUnit5, attackUnit7, win;
    public AudioClip lose, upgradeSuccess;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // The AudioSource is taken from this same GameObject, so the object needs one for Play to
        // work.
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// The clip is passed by ref so a clip loaded here is written back to its field, and the next
    /// call skips the load. For example, SoundHurt with hurt empty loads "Sounds/Hurt" once and
    /// stores it in hurt.
    /// </summary>
    void Play(ref AudioClip clip, string clipName)
    {
        // This check comes before the load, so with sound off no clip is loaded either.
        if (GameManager.key_sound == 0)
            return;
        if (clip == null)
            clip = Resources.Load<AudioClip>("Sounds/" + clipName);
        // PlayOneShot layers clips, so rapid calls overlap instead of cutting each other off.
        source.PlayOneShot(clip);
    }

    public void SoundBtnAll()
    {
        Play(ref btnAll, "BtnAll");
    }

    public void SoundHurt()
    {
        Play(ref hurt, "Hurt");
    }

    public void SoundGun1()
    {
        Play(ref gun1, "Gun1");
    }

    public void SoundGun2()
    {
        Play(ref gun2, "Gun2");
    }

    public void SoundGun3()
    {
        Play(ref gun3, "Gun3");
    }

    public void SoundGun4()
    {
        Play(ref gun4, "Gun4");
    }

    public void SoundGun5()
    {
        Play(ref gun5, "Gun5");
    }

    public void SoundGun6()
    {
        Play(ref gun6, "Gun6");
    }

    public void SoundGunError()
    {
        Play(ref gunError, "GunError");
    }

    public void SoundAttack125()
    {
        Play(ref attack125, "Attack125");
    }

    public void SoundAttack3()
    {
        Play(ref attack3, "Attack3");
    }

    public void SoundAttack4()
    {
        Play(ref attack4, "Attack4");
    }

    public void SoundSkill1P1()
    {
        Play(ref skill1P1, "Skill1P1");
    }

    public void SoundSkill2P1()
    {
        Play(ref skill2P1, "Skill2P1");
    }

    public void SoundSkill1P2()
    {
        Play(ref skill1P2, "Skill1P2");
    }

    public void SoundSkill2P2()
    {
        Play(ref skill2P2, "Skill2P2");
    }

    public void SoundSkill1P3()
    {
        Play(ref skill1P3, "Skill1P3");
    }

    public void SoundSkill2P3()
    {
        Play(ref skill2P3, "Skill2P3");
    }

    public void SoundAttackUnit1()
    {
        Play(ref attackUnit1, "AttackUnit1");
    }

    public void SoundAttackUnit2()
    {
        Play(ref attackUnit2, "AttackUnit2");
    }

    public void SoundAttackUnit3()
    {
        Play(ref attackUnit3, "AttackUnit3");
    }

    public void SoundAttackUnit5()
    {
        Play(ref attackUnit5, "AttackUnit5");
    }

    public void SoundAttackUnit7()
    {
        Play(ref attackUnit7, "AttackUnit7");
    }

    public void SoundWin()
    {
        Play(ref win, "Win");
    }

    public void SoundLose()
    {
        Play(ref lose, "Lose");
    }

    public void SoundUpgradeSuccess()
    {
        Play(ref upgradeSuccess, "UpgradeSuccess");
    }
}

/*
 * Controls a hero built from three child Spine skeletons: a sword skeleton, a gun skeleton and a
 * timed Master form. OnMoveJoy and the button handlers only set flags such as Run, UpandDown,
 * isAttack and the skill flags. Update turns those flags into animations and Rigidbody2D velocity
 * each frame. Hits, bullets and skill effects fire from Spine animation events in ActiveSkill, and
 * AnimationComplete resets the combo and skill flags. Stats come from GameManager tables scaled by
 * level, and BecomeMaster and ReturnNormal swap health, armor and damage caps as a whole. Each
 * switch of visible child after Start goes through WhenChangeHero, so the Spine handlers follow
 * the skeleton now in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine;
using Spine.Unity;
using Spine.Unity.AttachmentTools;

public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// The SkeletonAnimation of the child that OnPlayer last found active; every animation, flip
	/// and tint call goes through it, so it has to be refreshed after any change of visible child.
	/// </summary>
	private SkeletonAnimation skeletonPlayer;
	/// <summary>
	/// Slots are fixed by SetskeletonData and used by index throughout: 0 sword skeleton, 1 gun
	/// skeleton, 2 Master skeleton, so the array needs at least three entries.
	/// </summary>
	public GameObject[] playerchild;
	private Rigidbody2D rigi;
	public GameObject EffHit;
	public GameObject systemBullet;
	public GameObject Master;
	private RaycastHit2D hit;
	/// <summary>
	/// Built in Start as every layer except Allies, Bullet, Platform and Item, so the gun's BoxCast
	/// ignores those layers.
	/// </summary>
	private LayerMask LayerMask1;
	public float healthMax = 100f;
	/// <summary>
	/// Both are overwritten by SetDataPlayer before use; healthPlayer stays the normal-form maximum
	/// that ReturnNormal restores.
	/// </summary>
	private float healthMaster = 1000, healthPlayer = 1000;
	public float currentHealth;
	private float currenSpeed;
	/// <summary>
	/// Lower and upper caps on a single incoming hit, recomputed whenever healthMax changes.
	/// </summary>
	private int damageRateMin;
	private int damageRateMax;
	//sda:
	private int idGun;
	private int idSword;
	/// <summary>
	/// Sword combo step, raised by each attackN_change animation event and reset to 0 by
	/// CheckFinish; Update maps 0 to 3 onto attack1 up to attack4 or attack5.
	/// </summary>
	private int countAttack;
	/// <summary>
	/// Vertical stick sign written by OnMoveJoy (1 up, -1 down, 0 neither) and read by checkUpdown.
	/// </summary>
	private int UpandDown;
	private int typeOfPlayer;
	private int randomAttack4;
	private int armorPlayer;
	private int armorMaster;
	private int currentArmor;
	private int damage;
	private int damageGun;
	private int damageSword;
	private int damageMaster;
	private int countBullet;
	/// <summary>
	/// Health restored per RecoverHp tick, healthMax / 300 truncated: 1000 maximum gives 3 per
	/// second, and any maximum under 300 gives 0.
	/// </summary>
	private int hpBuffPerSecond;
	private float speed = 3f;
	/// <summary>
	/// Stick direction code from OnMoveJoy, read by Update: -1 no input, 0 left, 1 right, 2
	/// vertical only.
	/// </summary>
	private int Run = -1;
	/// <summary>
	/// While true, get_hitEnemy ignores damage; EndUndying holds it for eight seconds.
	/// </summary>
	private bool isGhost;
	public bool isPower;
	//state player:
	private bool isAttack;
	/// <summary>
	/// Set when Update starts an attack animation and cleared only by CheckFinish; in gun mode it
	/// stops Update from restarting a shot while one is playing.
	/// </summary>
	private bool isAttacking;
	/// <summary>
	/// True from the start of a gun shot until GunlingFalse, OnStopPlayer or a walk or stand
	/// completion clears it; while set, gun-mode movement keeps the current facing and animation.
	/// </summary>
	private bool isGunning;
	private bool isSkill1;
	private bool isSkill2;
	private bool isSkill3;
	private bool isGun;
	private bool isDeath;
	/// <summary>
	/// OnclickAttack sets it false, and Update sets it true once it starts the next combo
	/// animation, so each press advances the sword combo by at most one step.
	/// </summary>
	private bool isComplete;
	/// <summary>
	/// Set by a combo change event and cleared by CheckFinish; Update only plays attack2 onward
	/// while it is true.
	/// </summary>
	private bool chuyen;
	private bool isright = true;
	private bool isMoveAttack;
	/// <summary>
	/// True during the Master appear animation; Update and most input handlers do nothing until
	/// AnimationComplete clears it.
	/// </summary>
	private bool isAppear;
	//goi script player:
	public EffectPlayerController _EffectPLayer;
	public HitTargetController _HitTarget;
	public BarHpController _BarHp;
	public UIGamePlay _UIGamePlay;
	public SkillUIController _skill;
	private Transform _trans;
	private bool isHitRed;
	private bool isMaster;
	/// <summary>
	/// Normal-form health stored by BecomeMaster and written back by ReturnNormal, so damage taken
	/// as Master does not carry over.
	/// </summary>
	private float healthSave;

	/// <summary>
	/// Caches the transform and adds this object to GameManager.Allies during Awake, ahead of
	/// Start.
	/// </summary>
	private void Awake()
	{
		_trans = transform;
		GameManager.Allies.Add(gameObject);
	}

	/// <summary>
	/// Order matters: the ids must be read before SetskeletonData builds prefab paths from them,
	/// and the skeletons must exist before OnPlayer subscribes to the active one. Regeneration
	/// begins two seconds in.
	/// </summary>
	void Start()
	{
		idGun = GameManager.idGun;
		idSword = GameManager.idSword;
		typeOfPlayer = GameManager.idHero;
		rigi = GetComponent<Rigidbody2D>();
		SetskeletonData();
		OnPlayer();//trigger skeletoon
		SetDataPlayer();
		LayerMask1 = ~((1 << LayerMask.NameToLayer("Allies")) |
				   (1 << LayerMask.NameToLayer("Bullet")) |
				   (1 << LayerMask.NameToLayer("Platform")) |
				   (1 << LayerMask.NameToLayer("Item")));
		Invoke("RecoverHp", 2);
	}
	/// <summary>
	/// Each stat is base + (level - 1) * increase from the GameManager tables; base health 1000 at
	/// level 3 with increase 100 gives 1200. Gun entries sit six places after the sword entries in
	/// the weapon tables, so gun id 0 reads index 6.
	/// </summary>
	private void SetDataPlayer()
	{
		healthPlayer = GameManager.infoPlayer[typeOfPlayer][0] + (GameManager.levelHero[typeOfPlayer] - 1) * GameManager.IncreaseinfoPlayer[typeOfPlayer][0];
		damage = GameManager.infoPlayer[typeOfPlayer][1] + (GameManager.levelHero[typeOfPlayer] - 1) * GameManager.IncreaseinfoPlayer[typeOfPlayer][1];
		armorPlayer = GameManager.infoPlayer[typeOfPlayer][2] + (GameManager.levelHero[typeOfPlayer] - 1) * GameManager.IncreaseinfoPlayer[typeOfPlayer][2];
		damageGun = damage + GameManager.attackWeapon[idGun + 6] + ((GameManager.levelWeapon[idGun + 6] - 1) * GameManager.IncreaseWeapon[idGun + 6]);
		damageSword = damage + GameManager.attackWeapon[idSword] + ((GameManager.levelWeapon[idSword] - 1) * GameManager.IncreaseWeapon[idSword]);
		healthMaster = GameManager.infoMaster[0] + (GameManager.IncreaseinfoMaster[0] * (GameManager.levelMaster - 1));
		damageMaster = GameManager.infoMaster[1] + (GameManager.IncreaseinfoMaster[1] * (GameManager.levelMaster - 1));
		armorMaster = GameManager.infoMaster[2] + (GameManager.IncreaseinfoMaster[2] * (GameManager.levelMaster - 1));
		healthMax = healthPlayer;
		currentHealth = healthMax;
		currentArmor = armorPlayer;
		currenSpeed = speed;
		// With healthMax 1000 the caps are 10 and 33 (1000 / 30 truncated).
		damageRateMin = (int)(healthMax / 100f);
		damageRateMax = (int)(healthMax / 30f);
		hpBuffPerSecond = (int)(healthMax / 300);

		_BarHp.SetHpMax(healthMax);

		_EffectPLayer.damageBullet = damageGun;
	}
	/// <summary>
	/// Paths combine hero and weapon ids, so hero 1 with sword 2 loads PlayerSword/Player1_Sword2;
	/// if the resource is missing, Resources.Load returns null and Instantiate throws.
	/// </summary>
	private void SetskeletonData()
	{
		playerchild[0] = Instantiate(Resources.Load("PlayerSword/Player" + typeOfPlayer + "_Sword" + idSword)) as GameObject;
		playerchild[1] = Instantiate(Resources.Load("PlayerGun/Player" + typeOfPlayer + "_Gun" + idGun)) as GameObject;
		playerchild[2] = Instantiate(Master);
		SetPosChildStart();
	}
	/// <summary>
	/// Parents every child to the hero at its origin with unit scale, then hides the gun and Master
	/// children so that the sword skeleton is the active one when OnPlayer runs next.
	/// </summary>
	private void SetPosChildStart()
	{
		for (int i = 0; i < playerchild.Length; i++)
		{
			Transform _childtrans = playerchild[i].transform;
			_childtrans.parent = _trans;
			_childtrans.localPosition = Vector3.zero;
			_childtrans.localScale = Vector3.one;
		}
		playerchild[1].SetActive(false);
		playerchild[2].SetActive(false);
	}
	/// <summary>
	/// Runs only while the hero is alive and not in the appear animation. It clamps position, turns
	/// Run into a walk animation and velocity, then starts a sword combo step or a gun shot while
	/// isAttack is set. Any active skill suspends both parts, and a paused game forces idle.
	/// </summary>
	void Update()
	{
		if (!isDeath && !isAppear)
		{
			if (!GameManager.isStop)
			{
				//sorting order
				_trans.position = new Vector3(Mathf.Clamp(_trans.position.x, -6, 37.5f), Mathf.Clamp(_trans.position.y, -1.8f, -1f), _trans.position.y / 100 - _trans.position.x / 100);

				if (Run == 1 && !isSkill2 && !isSkill1 && !isSkill3)
				{
					// With the sword, walking runs only when no attack is pending; with the gun,
					// movement continues during a shot, but the animation stays fixed until
					// isGunning clears.
					if (!isGun)
					{
						if (!isAttack)
						{
							skeletonPlayer.skeleton.flipX = false;
							isMoveAttack = false;
							SetAnim("walk", true);
							checkUpdown(0);
						}
					}
					else
					{
						if (!isAttack && !isGunning)
						{
							skeletonPlayer.skeleton.flipX = false;
							isMoveAttack = false;
							SetAnim("walk", true);
						}
						checkUpdown(0);
					}
				}
				else if (Run == 0 && !isSkill2 && !isSkill1 && !isSkill3)
				{
					if (!isGun)
					{
						if (!isAttack)
						{
							skeletonPlayer.skeleton.flipX = true;
							isMoveAttack = true;
							checkUpdown(1);
							SetAnim("walk", true);
						}
					}
					else
					{
						if (!isAttack && !isGunning)
						{
							SetAnim("walk", true);
							skeletonPlayer.skeleton.flipX = true;
							isMoveAttack = true;
						}
						checkUpdown(1);
					}
				}
				else if (Run == 2 && !isSkill2 && !isSkill1 && !isSkill3)
				{
					if (!isGun)
					{
						if (!isAttack)
						{
							skeletonPlayer.skeleton.flipX = false;
							isMoveAttack = false;
							SetAnim("walk", true);
							checkUpdown(2);
						}
					}
					else
					{
						if (!isAttack && !isGunning)
						{
							skeletonPlayer.skeleton.flipX = false;
							isMoveAttack = false;
							SetAnim("walk", true);
						}

						checkUpdown(2);
					}
				}
				else if (Run == -1 && !isAttack && !isSkill2 && !isSkill1 && !isSkill3)
				{
					Idle();
				}
				if (isAttack && !isSkill1 && !isSkill2 && !isSkill3)
				{
					if (!isGun)
					{
						FlipPlayer();
						isAttacking = true;
						// Combo trace: a press starts attack1 and sets isComplete. Its
						// attack1_change event makes countAttack 1 and chuyen true. A second press
						// before attack1 ends clears isComplete, so attack2 starts here. Without
						// that press, attack1 completes and CheckFinish resets the combo.
						if (countAttack == 0 && chuyen == false)
						{
							SetAnim("attack1", false);
							isComplete = true;
						}
						else if (countAttack == 1 && chuyen && !isComplete)
						{
							SetAnim("attack2", false);
							isComplete = true;
						}
						else if (countAttack == 2 && chuyen && !isComplete)
						{
							SetAnim("attack3", false);
							isComplete = true;
						}
						else if (countAttack == 3 && chuyen && !isComplete)
						{
							// The fourth step picks attack4 or attack5 by randomAttack4, which
							// AnimationComplete re-rolls after either one finishes.
							if (randomAttack4 == 0)
							{
								SetAnim("attack4", false);
							}
							else
							{
								SetAnim("attack5", false);
							}
							isComplete = true;
						}
						else if (!isComplete)
						{
							// Any other pending press, such as countAttack past 3, falls back to
							// attack1; SetAnim ignores the call while attack1 is already playing.
							SetAnim("attack1", false);

						}

					}
					else
					{
						//kiểm tra quái
						isGunning = true;
						if (isright)
						{
							// Sweeps a 0.1 by 8 box for 6 units in the facing direction; the first
							// collider hit decides between the upward shot attack45, for EnemyFly
							// targets, and the straight attack1.
							hit = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 8f), 0, Vector2.right, 6, LayerMask1);
						}
						else
						{
							hit = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 8f), 0, -Vector2.right, 6, LayerMask1);
						}
						FlipPlayer();
						// isAttacking stays set until CheckFinish, so holding the gun button does
						// not restart a shot mid-animation.
						if (!isAttacking)
						{
							isAttacking = true;
							if (hit.collider != null)
							{
								if (hit.collider.gameObject.CompareTag("EnemyFly"))
								{
									SetAnim("attack45", false);
								}
								else
								{
									SetAnim("attack1", false);
								}
							}
							else
							{
								SetAnim("attack1", false);
							}

						}
					}
				}
			}
			else
			{
				// While GameManager.isStop is set, the hero idles and ignores its movement and
				// attack flags.
				Idle();
			}
		}
	}
	/// <summary>
	/// Also zeroes velocity, because checkUpdown otherwise leaves the last velocity in place.
	/// </summary>
	private void Idle()
	{
		SetAnim("stand", true);
		rigi.velocity = Vector2.zero;
	}
	/// <summary>
	/// direction uses the same codes as Run. Diagonal movement stops adding vertical speed once y reaches
	/// the band edge. Case 2 uses a narrower band and keeps the previous velocity when it is
	/// outside that band.
	/// </summary>
	private void checkUpdown(int direction)
	{
		switch (direction)
		{
			case 0:
				if (UpandDown == 1)
				{
					if (_trans.position.y < -1f)
					{
						// Diagonal speed is (±1, ±0.4) times speed; with speed 3 that is 3
						// sideways and 1.2 vertically.
						rigi.velocity = new Vector2(1, 0.4f) * speed;
					}
					else
					{
						rigi.velocity = Vector2.right * speed;
					}
				}
				else if (UpandDown == -1)
				{
					if (_trans.position.y > -1.8f)
					{
						rigi.velocity = new Vector2(1, -0.4f) * speed;
					}
					else
					{
						rigi.velocity = Vector2.right * speed;
					}
				}
				else
				{
					rigi.velocity = Vector2.right * speed;
				}
				break;
			case 1:
				if (UpandDown == 1)
				{
					if (_trans.position.y < -1f)
					{
						rigi.velocity = new Vector2(-1, 0.4f) * speed;
					}
					else
					{
						rigi.velocity = -Vector2.right * speed;
					}
				}
				else if (UpandDown == -1)
				{
					if (_trans.position.y > -1.8f)
					{
						rigi.velocity = new Vector2(-1, -0.4f) * speed;
					}
					else
					{
						rigi.velocity = -Vector2.right * speed;
					}
				}
				else
				{
					rigi.velocity = -Vector2.right * speed;
				}
				break;
			case 2:
				if (UpandDown == 1)
				{
					if (_trans.position.y < -1.4f)
					{
						// Moves vertically at two thirds of speed, which is 2 units per second
						// when speed is 3.
						rigi.velocity = Vector2.up * speed * 2 / 3;
					}
				}
				else if (UpandDown == -1)
				{
					if (_trans.position.y > -1.6f)
					{
						rigi.velocity = -Vector2.up * speed * 2 / 3;
					}
				}
				break;
		}
	}
	/// <summary>
	/// Sets track 0 only when the name differs from the current animation, so repeated calls with
	/// the same name each frame do not restart it. Skill sounds play here once per start and not in
	/// Master form: hero 0 uses sounds 3 and 4, hero 1 uses 5 and 6, and any other hero uses 7 and
	/// 8.
	/// </summary>
	private void SetAnim(string nameAnim, bool loop)
	{
		if (skeletonPlayer.AnimationName != nameAnim)
		{
			skeletonPlayer.state.SetAnimation(0, nameAnim, loop);
			if (!isMaster)
			{
				switch (nameAnim)
				{
					case "skill1":
						if (typeOfPlayer == 0)
						{
							checkSoundAttack(3);
						}
						else if (typeOfPlayer == 1)
						{
							checkSoundAttack(5);
						}
						else
						{
							checkSoundAttack(7);
						}
						break;
					case "skill2":
						if (typeOfPlayer == 0)
						{
							checkSoundAttack(4);
						}
						else if (typeOfPlayer == 1)
						{
							checkSoundAttack(6);
						}
						else
						{
							checkSoundAttack(8);
						}
						break;
				}
			}
			
		}
	}
	/// <summary>
	/// Returns every attack and skill flag to its resting value and idles. In gun mode isGunning
	/// clears a tenth of a second later; the pending call is cancelled first, so repeated finishes
	/// leave a single timer.
	/// </summary>
	private void CheckFinish()
	{
		isAttack = false;
		countAttack = 0;
		isComplete = true;
		chuyen = false;
		isSkill1 = false;
		isSkill2 = false;
		isSkill3 = false;
		isAttacking = false;
		if (isGun)
		{
			CancelInvoke("GunlingFalse");
			Invoke("GunlingFalse", 0.1f);
		}
		Idle();
	}
	private void GunlingFalse()
	{
		isGunning = false;
	}
	/// <summary>
	/// Spine completion callback for the active skeleton; the code compares state.ToString() with
	/// animation names. Walk and stand completions only release isGunning and return early, so they
	/// never reset the combo. Dead1 chains into dead2.
	/// </summary>
	private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
	{
		if (state.ToString() == "walk" || state.ToString() == "stand")
		{
			isGunning = false;
			return;
		}
		if (state.ToString() == "attack4" || state.ToString() == "attack5")
		{
			randomAttack4 = UnityEngine.Random.Range(0, 2);
		}
		else if (state.ToString() == "dead1")
		{
			SetAnim("dead2", false);
		}
		else if (state.ToString() == "appear")
		{
			// The appear animation has finished: input resumes, GameManager.isStop is cleared, and
			// the Master form lasts ten seconds from here.
			isAppear = false;
			GameManager.isStop = false;
			StartCoroutine(AfterBecomeMaster());
		}
		// Every other non-locomotion completion resets the combo and skill state back to idle; a
		// dead hero keeps its death animation.
		if (isDeath)
		{
			return;
		}
		CheckFinish();
	}
	/// <summary>
	/// Maps a sound id to an AudioController call; ids outside 0 to 8 play nothing.
	/// </summary>
	private void checkSoundAttack(int idSound)
	{
		switch (idSound)
		{
			case 0:
				AudioController.Instance.SoundAttack125();
				break;
			case 1:
				AudioController.Instance.SoundAttack3();
				break;
			case 2:
				AudioController.Instance.SoundAttack4();
				break;
			case 3:
				AudioController.Instance.SoundSkill1P1();
				break;
			case 4:
				AudioController.Instance.SoundSkill2P1();
				break;
			case 5:
				AudioController.Instance.SoundSkill1P2();
				break;
			case 6:
				AudioController.Instance.SoundSkill2P2();
				break;
			case 7:
				AudioController.Instance.SoundSkill1P3();
				break;
			case 8:
				AudioController.Instance.SoundSkill2P3();
				break;
			default:
				break;
		}
	}
	/// <summary>
	/// Spine event callback; the events mark the frames where hits land. Change events advance the
	/// sword combo. attack1_1 is the first hit of attack1 and of the skills, dispatched by the
	/// current animation name and by sword, gun or Master mode. attack1_2 to attack1_5 are the
	/// later combo hits.
	/// </summary>
	private void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		//animation kiếm
		if (e.Data.Name == "attack1_change" || (e.Data.Name == "attack2_change") || (e.Data.Name == "attack3_change"))
		{
			if (!isGun)
			{
				countAttack++;
				chuyen = true;
			}
		}
		else if (e.Data.name == "attack1_1")
		{
			if (!isMaster)
			{
				if (!isGun)
				{
					switch (state.ToString())
					{
						case "attack1":
							checkSoundAttack(0);
							// Sword reach grows from 3.2 to 4.0 over the combo, and the Master's
							// grows from 4.5 to 5.5.
							_HitTarget.KillEnemy(3.2f, damageSword, false, isright);
							_EffectPLayer.ShowEffectAttack(0, isright);
							break;
						case "skill1":
							if (typeOfPlayer == 0)
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill1_Player1", new Vector3(1.5f, 1.2f, 0), isright);
							}
							else if (typeOfPlayer == 1)
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill1_Player2", new Vector3(3.6f, 1.2f, 0), isright);
							}
							else
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill1_Player3", new Vector3(0, 0, 0), isright);
							}
							break;
						case "skill2":
							if (typeOfPlayer == 0)
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill2_Player1", new Vector3(0, 1, 0), isright);
								_EffectPLayer.LoadEff(8, "Skill2_Player1_2", new Vector3(0, 1, 0), isright);
								// Hero 0's second skill also grants eight seconds of damage
								// immunity through BecomeUndying.
								BecomeUndying();

							}
							else if (typeOfPlayer == 1)
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill2_Player2", new Vector3(0, 0.2f, 0), isright);
							}
							else
							{
								_EffectPLayer.LoadSkill(damageSword, "Skill2_Player3", new Vector3(0, 0, 0), isright);
							}
							break;
						default:
							break;
					}
				}
				else
				{
					#region Gun
					if (state.ToString() == "attack1")
					{
						// Gun ids below 3 fire a projectile; higher ids draw a laser and deal
						// damage at once through KillEnemyGun over 6 units. The resource number is
						// idGun + 1, so idGun 0 loads BulletGun1.
						if (idGun < 3)
						{
							if (typeOfPlayer == 1)
							{
								if (idGun < 2)
								{
									_EffectPLayer.LoadBulletStraight("BulletGun" + (idGun + 1), new Vector3(2.1f, 1.45f, 0), 800, isright);
								}
								else
								{
									_EffectPLayer.LoadBulletStraight("BulletGun" + (idGun + 1), new Vector3(1.95f, 1.3f, 0), 800, isright);
								}
							}
							else
							{
								_EffectPLayer.LoadBulletStraight("BulletGun" + (idGun + 1), new Vector3(1.95f, 1.3f, 0), 800, isright);
							}
						}
						else
						{
							_EffectPLayer.LoadBulletLaserStraight("BulletGun" + (idGun + 1), new Vector3(1.95f, 1.3f, 0), 800, isright);
							_HitTarget.KillEnemyGun(6f, damageGun, false, isright);
						}

					}
					else if (state.ToString() == "attack45")
					{
						if (idGun < 3)
						{
							if (typeOfPlayer == 1)
							{
								_EffectPLayer.LoadBulletUp("BulletGun" + (idGun + 1), new Vector3(1.7f, 2.25f, 0), 800, isright);
							}
							else
							{
								_EffectPLayer.LoadBulletUp("BulletGun" + (idGun + 1), new Vector3(1.75f, 2.1f, 0), 800, isright);
							}
						}
						else
						{
							_EffectPLayer.LoadBulletLaserUp("BulletGun" + (idGun + 1), new Vector3(1.5f, 1.86f, 0), 800, isright);
							_HitTarget.KillEnemyGun(6f, damageGun, true, isright);
						}
					}
					#endregion
				}
			}
			else
			{
				//MASTER:
				switch (state.ToString())
				{
					case "attack1":
						checkSoundAttack(0);
						_HitTarget.KillEnemy(4.5f, damageMaster, false, isright);
						_EffectPLayer.ShowEffectMasterAttack(0, isright);
						break;
					case "skill1":
						// Master skills deal twice damageMaster, so a damageMaster of 80 gives 160
						// per skill.
						_EffectPLayer.LoadSkill(damageMaster * 2, "Skill1_Master", new Vector3(0, 0, 0), isright);
						break;
					case "skill2":
						_EffectPLayer.LoadSkill(damageMaster * 2, "Skill2_Master", new Vector3(0, 0, 0), isright);
						break;
					case "skill3":
						_EffectPLayer.LoadSkill(damageMaster * 2, "Skill3_Master", new Vector3(0, 0, 0), isright);
						break;
					default:
						break;
				}
			}
		}
		//attack:
		else if (e.Data.name == "attack1_2")
		{
			checkSoundAttack(0);
			if (!isMaster)
			{
				_HitTarget.KillEnemy(3.2f, damageSword, false, isright);
				_EffectPLayer.ShowEffectAttack(1, isright);
			}
			else
			{
				_HitTarget.KillEnemy(4.5f, damageMaster, false, isright);
				_EffectPLayer.ShowEffectMasterAttack(1, isright);
			}
		}
		else if (e.Data.name == "attack1_3")
		{
			checkSoundAttack(1);
			if (!isMaster)
			{
				_HitTarget.KillEnemy(3.8f, damageSword, false, isright);
				_EffectPLayer.ShowEffectAttack(2, isright);
			}
			else
			{
				_HitTarget.KillEnemy(5.5f, damageMaster, false, isright);
				_EffectPLayer.ShowEffectMasterAttack(2, isright);
			}
		}
		else if (e.Data.name == "attack1_4")
		{
			checkSoundAttack(2);
			if (!isMaster)
			{
				// The finishing hits deal half again the sword damage with integer arithmetic: 41
				// * 3 / 2 = 61.
				_HitTarget.KillEnemy(4.0f, (damageSword * 3 / 2), false, isright);
				_EffectPLayer.ShowEffectAttack(3, isright);
			}
			else
			{
				_HitTarget.KillEnemy(5.5f, damageMaster, false, isright);
				_EffectPLayer.ShowEffectMasterAttack(3, isright);
			}
		}
		else if (e.Data.name == "attack1_5")
		{
			if (!isMaster)
			{
				checkSoundAttack(0);
				_HitTarget.KillEnemy(4.0f, (damageSword * 3 / 2), false, isright);
				_EffectPLayer.ShowEffectAttack(4, isright);
			}
			else
			{
				checkSoundAttack(2);
				_HitTarget.KillEnemy(5.5f, damageMaster, false, isright);
				_EffectPLayer.ShowEffectMasterAttack(4, isright);
			}
		}
	}
	/// <summary>
	/// Damage minus armor is clamped to damageRateMin..damageRateMax, then scaled by a random 95 to
	/// 114 percent, since the integer Random.Range excludes 115. At 1000 maximum health, a hit of
	/// 50 against armor 10 gives 40, capped to 33, then 31 to 37. Skills and isGhost block the
	/// damage, but the death check and the warning still run.
	/// </summary>
	public void get_hitEnemy(int damage)
	{
		if (!isGhost && !isSkill1 && !isSkill2 && !isSkill3)
		{
			int _newDamage = damage - currentArmor;
			if (_newDamage > damageRateMax)
			{
				_newDamage = damageRateMax;
			}
			else if (_newDamage < damageRateMin)
			{
				_newDamage = damageRateMin;
			}
			_newDamage = (_newDamage * UnityEngine.Random.Range(95, 115)) / 100;
			currentHealth -= _newDamage;
			_BarHp.SetClipHp(currentHealth);
			InstanceEffHit();
			showEffHitRed();
			//set sound hit red
			AudioController.Instance.SoundHurt();
			EventManager.TriggerEvent("GetHitEnemy", _trans, false, _newDamage);
		}
		// Death is handled once: velocity and collider are switched off, dead1 plays
		// (AnimationComplete chains dead2) and the game UI is told the player lost.
		if (currentHealth <= 0 && !isDeath)
		{
			isDeath = true;
			rigi.velocity = Vector2.zero;
			GetComponent<Collider2D>().enabled = false;
			SetAnim("dead1", false);
			_UIGamePlay.Lose();
		}
		SetWarningRed();
	}
	private void SetWarningRed()
	{
		// The warning shows below 30% of the current maximum, which is under 300 of 1000.
		if (currentHealth < (healthMax * 3 / 10))
		{
			_UIGamePlay.ShowHideWarningRed(1);
		}
		else
		{
			_UIGamePlay.ShowHideWarningRed(0);
		}
	}
	private void InstanceEffHit()
	{
		Instantiate(EffHit, _trans.position + new Vector3(UnityEngine.Random.Range(-0.2f, 0.2f), UnityEngine.Random.Range(1.2f, 1.6f)), Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0f, 359f))));
	}
	/// <summary>
	/// The red flash lasts 0.25 seconds; isHitRed prevents overlapping flashes, and power mode
	/// keeps its own tint.
	/// </summary>
	private void showEffHitRed()
	{
		if (!isHitRed && !isPower)
		{
			skeletonPlayer.skeleton.r = 1f;
			skeletonPlayer.skeleton.g = 0;
			skeletonPlayer.skeleton.b = 0;
			isHitRed = true;
			Invoke("AfterHitRed", 0.25f);
		}
	}
	/// <summary>
	/// WhenChangeHero also calls this, so it cancels any pending flash and turns the newly active
	/// skeleton back to white.
	/// </summary>
	private void AfterHitRed()
	{
		CancelInvoke("AfterHitRed");
		skeletonPlayer.skeleton.r = 1f;
		skeletonPlayer.skeleton.g = 1f;
		skeletonPlayer.skeleton.b = 1f;
		isHitRed = false;
	}
	public void Buff(int HealthBuff)
	{
		EffHp();
		SetBarHp(HealthBuff);
	}
	/// <summary>
	/// Heals, clamps to healthMax, then refreshes the bar and the warning.
	/// </summary>
	private void SetBarHp(int hpBuff)
	{
		currentHealth += hpBuff;
		if (currentHealth > healthMax)
		{
			currentHealth = healthMax;
		}
		_BarHp.SetClipHp(currentHealth);
		SetWarningRed();
	}
	/// <summary>
	/// Reschedules itself each second after the first call from Start, using whatever
	/// hpBuffPerSecond the current form has set at each tick.
	/// </summary>
	public void RecoverHp()
	{
		SetBarHp(hpBuffPerSecond);
		Invoke("RecoverHp", 1);
	}
	private void EffHp()
	{
		Instantiate(Resources.Load("UIGamePlay/EffHp"), _trans.position, Quaternion.identity);
	}

	//use player:
	protected void OnPlayer()
	{
		// Takes the last active child in slot order as skeletonPlayer, then subscribes to its
		// completion and event callbacks.
		for (int i = 0; i < playerchild.Length; i++)
		{
			if (playerchild[i].activeInHierarchy)
			{
				skeletonPlayer = playerchild[i].GetComponent<SkeletonAnimation>();
			}
		}
		skeletonPlayer.state.Complete += AnimationComplete;
		skeletonPlayer.state.Event += ActiveSkill;
	}
	/// <summary>
	/// Must run before OnPlayer binds a different skeleton; otherwise the old one keeps firing
	/// AnimationComplete and ActiveSkill, and binding the same skeleton again would subscribe it
	/// twice.
	/// </summary>
	private void DisPlayer()
	{
		skeletonPlayer.state.Complete -= AnimationComplete;
		skeletonPlayer.state.Event -= ActiveSkill;
	}
	/// <summary>
	/// Skills exclude one another and are blocked during attacks, death and the appear animation.
	/// Velocity is zeroed, and the Master cooldown is used in Master form.
	/// </summary>
	public void OnclickSkill1()
	{
		if (!isSkill2 && !isSkill3 && !isAttack && !isDeath && !isAppear)
		{
			if (isGun)
			{
				// isGun is cleared before ChangeSDA because that method reads it to choose the
				// sword child; id 1 makes it idle instead of attack.
				isGun = false;
				ChangeSDA(1);
			}
			isSkill1 = true;
			rigi.velocity = Vector2.zero;
			SetAnim("skill1", false);
			if (!isMaster)
			{
				_skill.CooldownSkill1();
			}
			else
			{
				_skill.CooldownSkill1Master();
			}
		}
	}
	public void OnclickSkill2()
	{
		if (!isSkill1 && !isSkill3 && !isAttack && !isDeath && !isAppear)
		{
			if (isGun)
			{
				isGun = false;
				ChangeSDA(1);
			}
			isSkill2 = true;
			rigi.velocity = Vector2.zero;
			SetAnim("skill2", false);
			if (!isMaster)
			{
				_skill.CooldownSKill2();
			}
			else
			{
				_skill.CooldownSkill1Master();
			}

		}
	}
	public void OnclickSkill3()
	{
		if (!isSkill1 && !isSkill2 && !isAttack && !isDeath && !isAppear)
		{
			if (isGun)
			{
				isGun = false;
				ChangeSDA(1);
			}
			isSkill3 = true;
			rigi.velocity = Vector2.zero;
			SetAnim("skill3", false);
			// Skill 3 always starts the Master cooldown.
			_skill.CooldownSKill3Master();
		}
	}

	/// <summary>
	/// Called on stick release: stops movement and clears isGunning so the gun facing can change
	/// again.
	/// </summary>
	public void OnStopPlayer()
	{
		Run = -1;
		UpandDown = 0;
		isGunning = false;
		rigi.velocity = Vector2.zero;
	}
	/// <summary>
	/// Any negative x means left and any positive x means right, whatever the magnitude; an x of
	/// exactly zero gives Run 2. At (0, 0), UpandDown is 0, which checkUpdown leaves unchanged.
	/// During skills, the input is ignored and Run keeps its previous value.
	/// </summary>
	public void OnMoveJoy(Vector2 _vec)
	{
		//Run:
		if (_vec.x < 0 && !isSkill1 && !isSkill2 && !isSkill3)
		{
			Run = 0;
			if (_vec.y > 0)
			{
				UpandDown = 1;
			}
			else if (_vec.y < 0)
			{
				UpandDown = -1;
			}
			else
			{
				UpandDown = 0;
			}
			// With the sword, facing follows the stick at once; with the gun, it only changes
			// between shots.
			if (!isGun)
			{
				isright = false;
			}
			else
			{
				if (!isAttack && !isGunning)
				{
					isright = false;
				}
			}

		}
		else if (_vec.x > 0 && !isSkill1 && !isSkill2 && !isSkill3)
		{
			Run = 1;
			if (_vec.y > 0)
			{
				UpandDown = 1;
			}
			else if (_vec.y < 0)
			{
				UpandDown = -1;
			}
			else
			{
				UpandDown = 0;
			}
			if (!isGun)
			{
				isright = true;
			}
			else
			{
				if (!isAttack && !isGunning)
				{
					isright = true;
				}
			}
		}
		else if (_vec.x == 0 && !isSkill1 && !isSkill2 && !isSkill3)
		{
			Run = 2;
			if (_vec.y > 0)
			{
				UpandDown = 1;
			}
			else if (_vec.y < 0)
			{
				UpandDown = -1;
			}
			else
			{
				UpandDown = 0;
			}
		}
	}
	/// <summary>
	/// Outside Master form, leaving gun mode calls ChangeSDA(0), which starts attack1 on the sword
	/// at once. Clearing isComplete is what lets Update advance the combo.
	/// </summary>
	public void OnclickAttack()
	{
		if (!isSkill1 && !isSkill2 && !isSkill3 && !isAppear)
		{
			if (isGun)
			{
				if (!isMaster)
				{
					isGun = false;
					ChangeSDA(0);
				}
			}
			isAttack = true;
			isComplete = false;
			rigi.velocity = Vector2.zero;
		}
	}
	public void OnclickGun()
	{
		if (!isSkill1 && !isSkill2 && !isSkill3)
		{
			if (!isGun)
			{
				isGun = true;
				ChangeSDA(0);
			}
			isAttack = true;
			isComplete = false;
		}
	}
	/// <summary>
	/// Shows the child that matches isGun, which the caller sets beforehand, and toggles
	/// systemBullet with it. It then rebinds the Spine handlers and plays attack1 for id 0 or stand
	/// for any other id. The isGun assignments inside repeat the value already tested.
	/// </summary>
	private void ChangeSDA(int id)
	{

		if (isGun == false)
		{
			systemBullet.SetActive(false);
			playerchild[0].SetActive(true);
			playerchild[1].SetActive(false);
			playerchild[2].SetActive(false);
			isGun = false;
		}
		else
		{
			systemBullet.SetActive(true);
			playerchild[1].SetActive(true);
			playerchild[0].SetActive(false);
			playerchild[2].SetActive(false);
			isGun = true;
		}
		WhenChangeHero();
		if (id == 0)
		{
			SetAnim("attack1", false);
		}
		else
		{
			SetAnim("stand", true);
		}
	}
	/// <summary>
	/// Faces the skeleton along isright; in gun mode the flip is held while isAttack is set, so a
	/// shot keeps its starting direction.
	/// </summary>
	private void FlipPlayer()
	{
		if (isright)
		{
			if (!isGun)
			{
				skeletonPlayer.skeleton.flipX = false;
			}
			else
			{
				if (!isAttack)
				{
					skeletonPlayer.skeleton.flipX = false;
				}
			}
		}
		else
		{
			if (!isGun)
			{
				skeletonPlayer.skeleton.flipX = true;
			}
			else
			{
				if (!isAttack)
				{
					skeletonPlayer.skeleton.flipX = true;
				}
			}
		}
	}
	//MP Energy
	public void BuffMana()
	{
		// isPower also suppresses the red hit flash for as long as it stays set.
		isPower = true;
		StartCoroutine(EndPower());
	}
	/// <summary>
	/// Tints all three skeletons dark red and runs the gun skeleton at 1.5 times animation speed
	/// for 15 seconds, so shot animations and their hit events come faster. Afterwards it restores
	/// colour and speed.
	/// </summary>
	IEnumerator EndPower()
	{
		for (int i = 0; i < playerchild.Length; i++)
		{
			SkeletonAnimation _skeletonAnimation = playerchild[i].GetComponent<SkeletonAnimation>();
			_skeletonAnimation.skeleton.r = 0.5f;
			_skeletonAnimation.skeleton.g = 0;
			_skeletonAnimation.skeleton.b = 0;
			if ((i == 1))
			{
				_skeletonAnimation.timeScale = 1.5f;
			}
		}
		yield return new WaitForSeconds(15f);
		isPower = false;
		for (int i = 0; i < playerchild.Length; i++)
		{
			SkeletonAnimation _skeletonAnimation = playerchild[i].GetComponent<SkeletonAnimation>();
			_skeletonAnimation.skeleton.r = 1f;
			_skeletonAnimation.skeleton.g = 1;
			_skeletonAnimation.skeleton.b = 1;
			if ((i == 1))
			{
				_skeletonAnimation.timeScale = 1f;
			}
		}
	}
	/// <summary>
	/// Returns false below 20% of the current maximum, for example 150 of 1000, which is 0.15.
	/// </summary>
	public bool checkHp()
	{
		bool temp = true;
		if (currentHealth / healthMax < 0.2f)
		{
			temp = false;
		}
		return temp;
	}

	//change SDA:
	public void changePlayerSDASword(int _idSword)
	{
		// Replaces the sword prefab, passes the id to the effect controller and recomputes
		// damageSword with the formula from SetDataPlayer.
		idSword = _idSword;
		LoadSword();
		_EffectPLayer.SetAgainIdSword(idSword);
		damageSword = damage + GameManager.attackWeapon[idSword] + ((GameManager.levelWeapon[idSword] - 1) * GameManager.IncreaseWeapon[idSword]);
	}
	/// <summary>
	/// Destroys the old instance; the replacement is then parented, the other slots are hidden, and
	/// the Spine handlers are rebound.
	/// </summary>
	private void LoadSword()
	{
		Destroy(playerchild[0]);
		playerchild[0] = Instantiate(Resources.Load("PlayerSword/Player" + typeOfPlayer + "_Sword" + idSword))as GameObject;
		WhenChangeHeroAdsVideo(0);
		WhenChangeHero();
	}
	public void changePlayerSDAGun(int _idGun)
	{
		idGun = _idGun;
		LoadGun();
		_EffectPLayer.TinhLaiBullet(idGun);
		damageGun = damage + GameManager.attackWeapon[idGun + 6] + ((GameManager.levelWeapon[idGun + 6] - 1) * GameManager.IncreaseWeapon[idGun + 6]);
	}
	private void LoadGun()
	{
		Destroy(playerchild[1]);
		playerchild[1] = Instantiate(Resources.Load("PlayerGun/Player" + typeOfPlayer + "_Gun" + idGun)) as GameObject;
		WhenChangeHeroAdsVideo(1);
		WhenChangeHero();
	}
	/// <summary>
	/// Parents the given slot as SetPosChildStart does and deactivates the other two slots, leaving
	/// the given slot's active state unchanged.
	/// </summary>
	private void WhenChangeHeroAdsVideo(int slot)
	{
		Transform _childtrans = playerchild[slot].transform;
		_childtrans.parent = _trans;
		_childtrans.localPosition = Vector3.zero;
		_childtrans.localScale = Vector3.one;
		for (int i = 0; i < 3; i++)
		{
			if (i != slot)
			{
				playerchild[i].SetActive(false);
			}
		}

	}
	/// <summary>
	/// Switches to the Master child and its stats, keeping normal health in healthSave. isAppear
	/// freezes Update and most input until the appear animation completes. A Master maximum of 5000
	/// gives caps of 50 and 166 and regeneration of 16.
	/// </summary>
	public void BecomeMaster()
	{
		isAppear = true;
		isMaster = true;
		isGun = false;
		isSkill1 = false;
		isSkill2 = false;
		isSkill3 = false;
		systemBullet.SetActive(false);
		playerchild[0].SetActive(false);
		playerchild[1].SetActive(false);
		playerchild[2].SetActive(true);
		healthSave = currentHealth;
		healthMax = healthMaster;
		currentHealth = healthMax;
		currentArmor = armorMaster;
		damageRateMin = (int)(healthMax / 100f);
		damageRateMax = (int)(healthMax / 30f);
		hpBuffPerSecond = (int)(healthMax / 300f);
		_BarHp.SetHpMax(healthMax);
		WhenChangeHero();
		SetAnim("appear", false);
	}
	/// <summary>
	/// Order matters: stop, unhook the old skeleton, hook the newly active one, then set facing and
	/// clear the hit tint. FlipPlayer and AfterHitRed act on skeletonPlayer, so they must follow
	/// OnPlayer.
	/// </summary>
	private void WhenChangeHero()
	{
		rigi.velocity = Vector2.zero;
		DisPlayer();
		OnPlayer();
		FlipPlayer();
		AfterHitRed();
	}
	IEnumerator AfterBecomeMaster()
	{
		yield return new WaitForSeconds(10f);
		ReturnNormal();
	}
	/// <summary>
	/// Reverses BecomeMaster: shows the sword child, restores the normal maximum and armor, sets
	/// health back to the saved value, recomputes the caps and updates the UI.
	/// </summary>
	private void ReturnNormal()
	{
		isMaster = false;
		isSkill1 = false;
		isSkill2 = false;
		isSkill3 = false;
		playerchild[0].SetActive(true);
		playerchild[1].SetActive(false);
		playerchild[2].SetActive(false);
		healthMax = healthPlayer;
		currentHealth = healthSave;
		currentArmor = armorPlayer;
		damageRateMin = (int)(healthMax / 100f);
		damageRateMax = (int)(healthMax / 30f);
		hpBuffPerSecond = (int)(healthMax / 300f);
		_BarHp.SetHpMax(healthMax);
		_BarHp.SetClipHp(currentHealth);
		_UIGamePlay.AfterBecomeMaster();
		WhenChangeHero();
	}
	public void BecomeUndying()
	{
		StartCoroutine(EndUndying());
	}
	/// <summary>
	/// isGhost is set on the coroutine's first step and cleared eight seconds later; overlapping
	/// calls each clear it when their own wait ends.
	/// </summary>
	IEnumerator EndUndying()
	{
		isGhost = true;
		yield return new WaitForSeconds(8f);
		isGhost = false;
	}
}

/*
 * Runs one enemy or boss. While it is alive and the game is not paused, it box-casts leftward each
 * frame, walks toward what it finds while matching that target's height, and starts a Spine attack
 * animation once the target is in range and the cooldown has run out. The damage, bullets and
 * effects are applied from Spine events in ActiveSkill, and AnimationComplete resets the cooldown
 * and the attack flag. When get_hitPlayer brings health to zero, the enemy raises mission events,
 * drops loot or wins the level, and then plays "dead".
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class EnemyController : MonoBehaviour
{
	public SkeletonAnimation skeletonEnemy;
	public Transform attack;
	private Transform _trans;
	private Transform posPlayer;
	public Transform pointHit;

	/// <summary>
	/// Start builds each mask by inverting a set of layers, so a cast hits every layer except the
	/// ones listed.
	/// </summary>
	private LayerMask LayerMask1;
	private LayerMask LayerMask2;
	private LayerMask LayerMask3;
	private RaycastHit2D hit;
	private RaycastHit2D hit2;

	public GameObject EffHit;
	
	public GameObject _itemDrop;
	public GameObject _coin;

	public float healthMax;
	public float distanceAttack;
	private float currentspeed;
	private float currentHealth;

	public float speed;
	private float distance;
	private float distanceCanAttackAll;

	public int typeOfEnemy;
	private int damageEnemy;
	/// <summary>
	/// Stays 0 until the first non-walk, non-stand animation completes, then is set to 1 and never
	/// cleared, so a boss uses attack1 once and skill1 for every later attack.
	/// </summary>
	private int countAttack;
	
	public bool isFly;
	private bool isDeath;
	private bool isJump;
	private bool isAttacking;
	public bool isGhost;

	public HitTargetController _HitTarget;
	public GunTargetController _GunTarget;

	public BarHpController _BarHp;
	public Canvas _canvasHp;

	public UIGamePlay _UIGamePlay;

	static Camera MainCamera;
	/// <summary>
	/// Counts seconds since the last non-walk, non-stand animation completed. Starting at 3 lets
	/// the first attack begin at once, because the cooldown checks need 1 second for normal types
	/// and 2 seconds for type 11 and above.
	/// </summary>
	private float current_time = 3f;
	/// <summary>
	/// Counts attack1_1 events within one animation for types 13 and 16, and is reset to 0 on every
	/// completion.
	/// </summary>
	private int countA;
	private bool isHitRed;

	private void Awake()
	{
		_trans = transform;

		distanceAttack += Random.Range(-0.2f, 0.2f);
		
		EffInstance();
	}

	private void EffInstance()
	{
		Instantiate(Resources.Load("UIGamePlay/EffInstance"), _trans.position, Quaternion.identity);
	}

	private void Start()
	{
		if(MainCamera == null)
		{
			MainCamera = Camera.main;
		}
		_canvasHp.worldCamera = MainCamera;

		skeletonEnemy.state.Complete += AnimationComplete;
		skeletonEnemy.state.Event += ActiveSkill;

		skeletonEnemy.skeleton.FlipX = true;

		SetDataEnemy();

		LayerMask1 = ~(1 << LayerMask.NameToLayer ("Enemy") | 1 << LayerMask.NameToLayer ("Bullet") | 1 << LayerMask.NameToLayer ("EnemyFly") | 1 << LayerMask.NameToLayer ("MonsterHouse") | 1 << LayerMask.NameToLayer ("Platform") | 1 << LayerMask.NameToLayer ("Item"));
		LayerMask2 = ~(1 << LayerMask.NameToLayer ("Allies") | 1 << LayerMask.NameToLayer ("Bullet") | 1 << LayerMask.NameToLayer ("MyHouse") | 1 << LayerMask.NameToLayer ("UnitLamp") | 1 << LayerMask.NameToLayer ("Platform") | 1 << LayerMask.NameToLayer ("Item") | 1 << LayerMask.NameToLayer ("MonsterHouse"));
		LayerMask3 = ~(1 << LayerMask.NameToLayer ("Allies") | 1 << LayerMask.NameToLayer ("EnemyFly") | 1 << LayerMask.NameToLayer ("Enemy")| 1 << LayerMask.NameToLayer ("Bullet")| 1 << LayerMask.NameToLayer ("MonsterHouse")| 1 << LayerMask.NameToLayer ("MyHouse")| 1 << LayerMask.NameToLayer ("Platform")| 1 << LayerMask.NameToLayer ("Item"));
	}

	private void SetDataEnemy()
	{
		int stage = GameManager.stage;
		healthMax = GameManager.healthAllEnemy[typeOfEnemy] * GameManager.hesoMau[stage];
		// The result is an int, so the division truncates: a table damage of 10, a multiplier of 6
		// and stage 2 give 10 * 6 / 3 = 20.
		damageEnemy = GameManager.damageAllEnemy[typeOfEnemy] * GameManager.hesoDamage[stage] / (stage + 1);

		currentHealth = healthMax;
		currentspeed = speed;

		_BarHp.SetHpMax(healthMax);

		if(_GunTarget != null)
		{
			_GunTarget.damageBullet = damageEnemy;
		}

		if(typeOfEnemy == 3)
		{
			skeletonEnemy.skeleton.a = 0.7f;
		}
	}

	/// <summary>
	/// Animation names are compared against state.ToString(). For any finished animation other than
	/// walk or stand, this restarts the cooldown, clears isAttacking and sets countAttack to 1. The
	/// dead animation, and attack1 for type 8, also remove the enemy from GameManager.AllEnemies
	/// and destroy it.
	/// </summary>
	private void AnimationComplete(Spine.AnimationState state, int trackIndex, int count)
	{
		if(state.ToString() != "walk" && state.ToString() != "stand")
		{
			current_time = 0f;

			if(state.ToString() == "dead")
			{
				GameManager.AllEnemies.Remove(gameObject);

				Destroy(gameObject);
			}
			else if(state.ToString() == "attack1" && typeOfEnemy == 8)
			{
				GameManager.AllEnemies.Remove(gameObject);

				Destroy(gameObject);
			}

			isAttacking = false;

			countAttack = 1;
		}
		countA = 0;
	}

	/// <summary>
	/// Only the attack1_1 event acts. It applies a melee hit through _HitTarget, a bullet or effect
	/// through _GunTarget, or both, depending on typeOfEnemy. skill1 acts only for types 12 to 16.
	/// </summary>
	private void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e)
	{
		if(e.Data.Name == "attack1_1")
		{
			if(state.ToString() == "attack1")
			{
				switch(typeOfEnemy)
				{
					case 0:
						
						_HitTarget.KillAllies(2.2f, damageEnemy);
						break;
					case 1:
						
						_GunTarget.LoadBulletEnemyStraight("Bullet_Enemy2", new Vector3(-0.7f, 0.65f, 0f), 400f);
						break;
					case 2:
						
						// The direction runs from a point offset by (-1.2, 1.8) from the enemy to
						// the current position of the target captured when the attack began.
						_GunTarget.LoadBulletEnemyDir("Bullet_Enemy3", new Vector3(-1.2f, 2.6f, 0f), 300f, posPlayer.position - (transform.position + new Vector3(-1.2f, 1.8f, 0)));
						break;
					case 3:
						
						_HitTarget.KillAllies(2.8f, damageEnemy);
						break;
					case 4:
						
						_HitTarget.KillAllies(3.2f, damageEnemy);
						_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Enemy5", new Vector3(-2.8f, 0f, 0f));
						break;
					case 5:
						
						_GunTarget.LoadBulletEnemyStraight("Bullet_Enemy3", new Vector3(-0.8f, 1.1f, 0f), 400f);
						break;
					case 6:
						
						_HitTarget.KillAlliesRegion(2f, 5.5f, damageEnemy);
						_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Enemy7", new Vector3(-2.4f, 0.2f, 0f));
						break;
					case 7:
						
						_GunTarget.LoadBulletEnemyOnTarget("Bullet_Enemy8", posPlayer.position);
						break;
					case 8:
						
						_HitTarget.KillAllies2Dir(1.6f, damageEnemy);
						_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Enemy9", new Vector3(0f, 0f, 0f));
						break;
					case 9:
						
						_HitTarget.KillAllies(2.4f, damageEnemy);
						break;
					case 10:
						
						_HitTarget.KillAllies(1.6f, damageEnemy);
						break;
					case 11:
						
						_GunTarget.LoadBulletEnemyOnTarget("Bullet_Enemy12", posPlayer.position);
						break;
					case 12:
						
						_HitTarget.KillAllies(2.8f, damageEnemy);
						_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Boss12", new Vector3(-2.55f, 1.32f, 0f));
						break;
					case 13:
						_HitTarget.KillAllies(3.8f, damageEnemy);
						// The hit repeats on every attack1_1 event, but the effect spawns only for
						// the first event in the animation, because countA is reset only on
						// completion.
						if(countA == 0)
						{
							_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Boss13", new Vector3(-2.5f, 0.8f, 0f));
						}
						countA++;
						break;
					case 14:
						
						_HitTarget.KillAllies(3f, damageEnemy);
						_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Boss14", new Vector3(-2.5f, 0.8f, 0f));
						break;
					case 15:
						_GunTarget.LoadBulletEnemyStraight("Bullet_Boss15", new Vector3(-0.7f, 0.65f, 0f), 600f);
						break;
					case 16:
						
						_HitTarget.KillAllies(3.5f, damageEnemy);
						// Here countA rises only inside the branch, so the effect still appears
						// once per animation.
						if(countA == 0)
						{
							_GunTarget.LoadEffectAttackEnemy("Eff_Attack_Boss16", new Vector3(-1.5f, 0.8f, 0f));
							countA++;
						}
						break;
				}
			}
		else if(state.ToString() == "skill1")
			{
				switch(typeOfEnemy)
				{
					case 12:
						_HitTarget.KillAllies(7f, damageEnemy);
						
						_GunTarget.LoadEffectAttackEnemy("Eff_Skill_Boss12", new Vector3(-1.8f, 0.9f, 0f));
						break;
					case 13:
						_HitTarget.KillAllies2Dir(4.5f, damageEnemy);
						
						_GunTarget.LoadEffectAttackEnemy("Eff_Skill_Boss13", new Vector3(0f, 0.2f, 0f));
						break;
					case 14:
						_HitTarget.KillAllies2Dir(4f, damageEnemy);
						
						_GunTarget.LoadEffectAttackEnemy("Eff_Skill_Boss14", new Vector3(-2.5f, 0f, 0f));
						break;
					case 15:
						_HitTarget.KillAllies(6f, damageEnemy);
						
						_GunTarget.LoadEffectAttackEnemy("Eff_Skill_Boss15", new Vector3(0f, 0f, 0f));
						break;
					case 16:
						// For type 16, the first skill1 event only spawns the effect, and each
						// later event in the same animation deals damage.
						if(countA == 0)
						{
							_GunTarget.LoadEffectAttackEnemy("Eff_Skill_Boss16", new Vector3(0f, 0f, 0f));
						}
						else
						{
							_HitTarget.KillAllies(5f, damageEnemy);
						}
						countA++;
						break;
				}
			}
		}
	}

	public void AttackExplode(Transform pos, float distance)
	{
		_HitTarget.KillAlliesExplode(pos, distance, damageEnemy, true);
	}

	private void Update()
	{
		if(!isDeath)
		{
			if(!GameManager.isStop)
			{
				current_time = current_time + Time.deltaTime;	
				// Z is derived from position so that depth follows screen layout: at (2, -1), z
				// becomes -1/100 - 2/100 = -0.03.
				_trans.position = new Vector3(_trans.position.x, _trans.position.y, _trans.position.y / 100 - _trans.position.x / 100);


				// Types 0 to 10, and any negative value, act as normal enemies; 11 uses
				// NurseBuffHealth; 12 and above run as bosses.
				if(typeOfEnemy<11)
				{
					NormalEnemy();
				}
				else if(typeOfEnemy == 11)
				{
					NurseBuffHealth();
				}
				else if(typeOfEnemy > 11)
				{
					Boss();
				}
				
			}
			else
			{
				SetAnim("stand", true);
			}
		}
	}

	/// <summary>
	/// Steps left at speed. When the target's y differs by 0.2 or more, it moves diagonally toward
	/// the target: up only while below y = -1, and down only while above y = -1.8. It reads hit, so
	/// it must run only after a cast that found a collider.
	/// </summary>
	void checkUpdown()
	{
		if(_trans.position.y < hit.collider.transform.position.y)
		{
			if(_trans.position.y < - 1f)
			{
				if(System.Math.Abs(_trans.position.y - hit.collider.transform.position.y) >= 0.2f)
				{
					_trans.Translate(new Vector2(-1f,0.5f) * speed * Time.deltaTime);
				}
				else
				{
					_trans.Translate(-Vector2.right * speed * Time.deltaTime);
				}
			}
			else
			{
				_trans.Translate(-Vector2.right * speed * Time.deltaTime);
			}
		}
		else if(_trans.position.y > hit.collider.transform.position.y)
		{
			if(_trans.position.y > - 1.8f)
			{
				if(System.Math.Abs(_trans.position.y - hit.collider.transform.position.y) >= 0.2f)
				{
					_trans.Translate(new Vector2(-1f, -0.5f)* speed * Time.deltaTime);
				}
				else
				{
					_trans.Translate(-Vector2.right * speed * Time.deltaTime);
				}
			}
			else
			{
				_trans.Translate(-Vector2.right * speed * Time.deltaTime);
			}
		}
		else
		{
			_trans.Translate(-Vector2.right * speed * Time.deltaTime);
		}
	}
	private void InstanceEffHit()
	{
		Instantiate(EffHit, pointHit.position + new Vector3(Random.Range(-0.2f, 0.2f),Random.Range(-0.2f, 0.2f)), Quaternion.Euler(new Vector3(0f, 0f, Random.Range(0f, 359f))));
	}

	public void get_hitPlayer(int damage, bool isBullet)
	{
		// critRoll runs from 0 to 99, so rolls of 81 to 99 give a 19% critical chance.
		int critRoll = Random.Range(0, 100);

		bool head = false;
		
		if(!isDeath && !isGhost)
		{
			// Flying enemies take only bullet damage, and dead or ghost enemies take none.
			if((isFly && isBullet) || !isFly)
			{
				if(critRoll > 80)
				{
					// With integer math, a damage of 15 becomes 22 on a critical, and the 95 to
					// 114 percent roll below then turns 22 into 20 to 25.
					damage = damage * 3/2;
					head = true;
				}
				
				damage = damage * Random.Range(95, 115)/100;

				currentHealth = currentHealth - damage;

				_BarHp.SetClipHp(currentHealth);

				if(!isBullet)
				{
					InstanceEffHit();
				}

				showEffHitRed();

				AudioController.Instance.SoundHurt();

				EventManager.TriggerEvent("GetHit", _trans, head, damage);
			}
		}

		// This check runs even when the hit was ignored; isDeath makes the death branch run only
		// once.
		if(currentHealth <= 0 && !isDeath)
		{
			isDeath = true;

			if(typeOfEnemy < 12)
			{
				// Rolls below 45 drop items, rolls from 45 to 65 drop coins, and the remaining 35%
				// drop nothing.
				float dropRoll = Random.Range(0f, 100f);
				if(dropRoll < 45f)
				{
					InstanceItemDrop();
				}
				else if(dropRoll < 65f)
				{
					StartCoroutine(InstanceCoinDrop());
				}
				
				// Raises MissionSystem once for each id from 11 to 15 with a count of 1; bosses
				// use ids 25 to 29 instead.
				for(int i = 11 ; i < 16 ; i++)
				{
					EventManager.TriggerEvent("MissionSystem", i, 1, null);
				}
				EventManager.TriggerEvent("MissionDaily", 2, 1, null);
			}
			else
			{
				for(int i = 25 ; i < 30 ; i++)
				{
					EventManager.TriggerEvent("MissionSystem", i, 1, null);
				}
				EventManager.TriggerEvent("MissionDaily", 1, 1, null);

				_UIGamePlay.Win();
			}

			EventManager.TriggerEvent("EnemyKiller", null, null, null);

			GetComponent<Collider2D>().enabled = false;

			SetAnim("dead", false);
		}
	}

	/// <summary>
	/// Type 8 leaps onto the target in 0.4 seconds and then plays attack1, whose completion
	/// destroys it. isJump is never cleared, so this happens only once.
	/// </summary>
	private void BombJump()
	{
		isAttacking = true;

		_trans.DOJump(posPlayer.position, 3f, 1, 0.4f).SetEase(Ease.Linear).OnComplete(Explode);

	}
	private void Explode()
	{
		SetAnim("attack1", false);
	}
	/// <summary>
	/// Restarts track 0 only when the name differs, so calling this every frame with the same
	/// animation leaves it running.
	/// </summary>
	private void SetAnim(string nameAnim, bool loop)
	{
		if(skeletonEnemy.AnimationName != nameAnim)
		{
			skeletonEnemy.state.SetAnimation(0, nameAnim, loop);
		}
	}
	
	void NormalEnemy()
	{
		hit = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 5f), 0f, -Vector2.right, 50f, LayerMask1);

		// Type 3 becomes a ghost while it is right of x = 1 and nothing on LayerMask3 lies within
		// 4.5 units ahead; otherwise it turns solid.
		if(typeOfEnemy == 3)
		{
			if(_trans.position.x>1)
			{
				hit2 = Physics2D.BoxCast(_trans.position, new Vector2(0.1f, 5f), 0f, -Vector2.right, 4.5f, LayerMask3);
				if(hit2.collider != null)
				{
					returnNormal();
				}
				else
				{
					returnGhost();
				}
			}
			else
			{
				returnNormal();
			}
		}

		if(hit.collider != null)
		{
			distance = Vector2.Distance(hit.collider.transform.position, _trans.position);

			// Attacking needs the target within distanceAttack and within 0.2 in y. Until the
			// 1-second cooldown has passed, the enemy stands.
			if(distance < distanceAttack && Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) <= 0.2f)
			{
				if(current_time >= 1f)
				{
					if(typeOfEnemy == 8)
					{
						if(!isJump)
						{
							posPlayer = hit.collider.transform;
							isJump = true;
							BombJump();
						}
					}
					else
					{
						if(!isAttacking)
						{
							// The target is captured only when an attack starts, so shots aimed at
							// posPlayer follow that same target through the swing.
							posPlayer = hit.collider.transform;
						}
						
						isAttacking = true;
						SetAnim("attack1", false);
					}
				}
				else if(current_time < 1)
				{
					SetAnim("stand", true);
				}
			}
			else if(!isAttacking)
			{
				SetAnim("walk", true);
				
				checkUpdown();
			}
		}
		else
		{
			SetAnim("walk", true);

			_trans.Translate(-Vector2.right * speed * Time.deltaTime);
		}
	}

	void NurseBuffHealth()
	{
		// Type 11 casts a 3-unit-tall box from the attack point using LayerMask2, which does not
		// exclude the Enemy layer, and waits out a 2-second cooldown.
		hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 3f), 0f, -Vector2.right, 50f, LayerMask2);

		if(hit.collider != null)
		{
			distance = Vector2.Distance(hit.collider.transform.position, transform.position);

			if(distance < distanceAttack && Mathf.Abs(transform.position.y - hit.collider.transform.position.y) <= 0.2f)
			{
				if(current_time >= 2f)
				{
					if(!isAttacking)
					{
						posPlayer = hit.collider.transform;
					}
					
					isAttacking = true;

					SetAnim("attack1", false);
				}
				else if(current_time < 2f)
				{
					SetAnim("stand", true);
				}
			}
			else if(!isAttacking)
			{
				SetAnim("walk", true);
				
				checkUpdown();
			}
			
			if((distance >= distanceAttack || Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) > 0.2f) && !isAttacking)
			{
				isAttacking = false;
			}
		}
		else
		{
			SetAnim("walk", true);

			_trans.Translate(-Vector2.right * speed * Time.deltaTime);
		}
	}

	void Boss()
	{
		hit = Physics2D.BoxCast(attack.position, new Vector2(0.1f, 5f), 0f, -Vector2.right, 50f, LayerMask1);

		if(hit.collider != null)
		{
			distance = Vector2.Distance(hit.collider.transform.position, _trans.position);

			if(distance < distanceAttack && Mathf.Abs(_trans.position.y - hit.collider.transform.position.y) <= 0.2f)
			{
				if(current_time >= 2f)
				{
					if(!isAttacking)
					{
						posPlayer = hit.collider.transform;
					}
					
					isAttacking = true;
					
					if(countAttack == 0)
					{
						SetAnim("attack1", false);
					}
					else
					{
						SetAnim("skill1", false);
					}
				}
				else if(current_time < 2f)
				{
					SetAnim("stand", true);
				}
			}
			else if(!isAttacking)
			{
				SetAnim("walk", true);
				
				checkUpdown();
			}
		}
		else
		{
			SetAnim("walk", true);

			_trans.Translate(-Vector2.right * speed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Heals by HealthBuff, capped at healthMax: 80 of 100 plus 30 gives 100.
	/// </summary>
	public void Buff(int HealthBuff)
	{
		EffHp();
		
		currentHealth = currentHealth + HealthBuff;
		if(currentHealth > healthMax)
		{
			currentHealth = healthMax;
		}

		_BarHp.SetClipHp(currentHealth);
	}
	void EffHp()
	{
		Instantiate(Resources.Load("UIGamePlay/EffHp"), _trans.position, Quaternion.identity);
	}

	void returnNormal()
	{
		isGhost = false;
		skeletonEnemy.skeleton.a = 1f;
		GetComponent<Collider2D>().enabled = true;
	}

	void returnGhost()
	{
		isGhost = true;
		GetComponent<Collider2D>().enabled = false;
		skeletonEnemy.skeleton.a = 0.7f;
	}

	/// <summary>
	/// Tints the skeleton red for 0.25 seconds. isHitRed stops repeated hits from scheduling more
	/// resets, so the tint ends 0.25 seconds after the first hit.
	/// </summary>
	void showEffHitRed()
	{
		if(!isHitRed)
		{
			skeletonEnemy.skeleton.r = 1f;
			skeletonEnemy.skeleton.g = 0;
			skeletonEnemy.skeleton.b = 0;

			isHitRed = true;
			Invoke("AfterHitRed", 0.25f);
		}
	}

	void AfterHitRed()
	{
		skeletonEnemy.skeleton.r = 1f;
		skeletonEnemy.skeleton.g = 1f;
		skeletonEnemy.skeleton.b = 1f;
		isHitRed = false;
	}

	/// <summary>
	/// Spawns three drops tagged with this enemy's type and with indices 0 to 2, placed 2 units up
	/// for flyers and 0.4 units up otherwise.
	/// </summary>
	void InstanceItemDrop()
	{
		for(int i = 0 ; i < 3 ; i++)
		{
			GameObject item;
			if(isFly)
			{
				item = Instantiate(_itemDrop, transform.position + new Vector3(0f, 2f, 0f), Quaternion.identity);
			}
			else
			{
				item = Instantiate(_itemDrop, transform.position + new Vector3(0f, 0.4f, 0f), Quaternion.identity);
			}

			item.GetComponent<ItemDrop>().type = typeOfEnemy;
			item.GetComponent<ItemDrop>().index = i;
		}
	}

	/// <summary>
	/// Spawns eight coins with a short wait between each. Each coin gets an impulse with x from
	/// -105 to 105 and y from 420 to 560.
	/// </summary>
	IEnumerator InstanceCoinDrop()
	{
		Vector3 posInstance;
		if(typeOfEnemy == 2 || typeOfEnemy == 5)
		{
			posInstance = this.transform.position + new Vector3(0f, 2.2f, 0f);
		}
		else
		{
			posInstance = this.transform.position + new Vector3(0f, 0.5f, 0f);
		}

		for(int i = 0 ; i < 8 ; i++)
		{
			var coinBody = Instantiate(_coin, posInstance, Quaternion.identity).GetComponent<Rigidbody2D>();
			coinBody.AddForce(new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(1.2f, 1.6f)) * 350f);
			yield return new WaitForSeconds(0.005f);
		}
	}
}

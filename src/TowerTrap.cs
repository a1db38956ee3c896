using UnityEngine;

/// <summary>
/// Trap tower that scans left for the other side and drops a shot on the target.
/// </summary>
public class TowerTrap : MonoBehaviour {
	public SkeletonAnimation skeleton;
	RaycastHit2D hit;
	public Transform pointRay;
	LayerMask LayerMask1;
	private int[] IncreaseTower2 = new int[10] { 0, 261, 653, 1232, 2054, 3175, 4653, 6542, 8901, 11785 }; //sát thương mỗi tinh tổ
	public float distanceAttack;
	float distance, current_time;
	bool isAttacking;
	int damageTower;
	int stageLevel;
	// Use this for initialization
	void Start () {
		skeleton.state.Complete += CompleteAnim;
		skeleton.state.Event += ActiveSkill;
		// This mask leaves out enemy layers, so the trap aims at the side the other towers leave
		// out.
		LayerMask1 = ~(1 << LayerMask.NameToLayer ("Enemy") | 1 << LayerMask.NameToLayer ("Bullet") | 1 << LayerMask.NameToLayer ("EnemyFly") | 1 << LayerMask.NameToLayer ("MonsterHouse") | 1 << LayerMask.NameToLayer ("Platform") | 1 << LayerMask.NameToLayer ("Item"));
		// Rises by one every 40 stages; key_stage 119 gives index 3, so 200 + 1232 = 1432. The
		// table has ten entries, so key_stage must stay below 399.
		stageLevel = (GameManager.key_stage+1)/40; // 40 màn nhân lên 1 lần
		damageTower = 200 + IncreaseTower2[stageLevel];
	}
	
	// Update is called once per frame
	void Update () {
		if (!GameManager.isStop) {
			// Unlike the other towers, the timer stops while the game is stopped.
			current_time += Time.deltaTime;
			hit = Physics2D.BoxCast (pointRay.position, new Vector2 (.1f, 10f), 0, -Vector2.right, 50, LayerMask1);
			if (hit.collider != null) {
				distance = Vector3.Distance (hit.collider.transform.position, this.transform.position);
				if (distance < distanceAttack) {
					attack ();
				} else {
					if (!isAttacking) {
						SetAnim ("stand", true);
					}
				}
			} else {
				SetAnim ("stand", true);
			}
		} else {
			SetAnim ("stand", true);
		}
	}

	void CompleteAnim(Spine.AnimationState state, int trackIndex, int count){
		if (state.ToString () == "attack1") {
			SetAnim ("stand", true);
			current_time = 0;
		}
		isAttacking = false;
	}
	public void attack(){
		if (current_time > 2) {
			isAttacking = true;
			SetAnim ("attack1", false);
		}else if(current_time < 2){
			SetAnim ("stand", true);
		}
	}
	void SetAnim(string nameAnim, bool loop){
		if (skeleton.AnimationName != nameAnim) {
			skeleton.state.SetAnimation (0, nameAnim, loop);
		}
	}
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e){
		// Uses the hit from the last scan; the event can fire after that target has left, and then
		// no shot is made (the scan may find nothing, or something out of range such as the far
		// house).
		if (e.Data.name == "attack1_1" && hit.collider != null && distance < distanceAttack) {
			GameObject shot = Instantiate (bullet, hit.collider.transform.position, Quaternion.identity);
			shot.GetComponent<BulletTrap> ()._towerTrap = this;
		}
	}
	public GameObject bullet;
	public HitTargetController _hitTarget;
	/// <summary>
	/// Called by the shot so its explosion uses this tower's damage.
	/// </summary>
	public void AttackExpldode(Transform pos, float distance){
		_hitTarget.KillAlliesExplode (pos, distance, damageTower,true);
	}
}

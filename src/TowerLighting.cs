/*
 * Uses the same rightward scan as the laser tower, but attacks through a Spine animation: with a
 * target in range and over a second since the last attack, the non-looping "attack1" plays. Its
 * "attack1_1" event spawns BulletLighting once per play and deals damage through _hitTarget;
 * finishing the animation clears the bullet counter and isAttacking.
 */
using UnityEngine;

public class TowerLighting : MonoBehaviour {
	[SerializeField] private HitTargetController _hitTarget;
	public SkeletonAnimation skeleton;
	RaycastHit2D hit;
	public Transform pointRay;
	LayerMask LayerMask1;
	private int[] IncreaseTower2 = new int[10] { 0, 261, 653, 1232, 2054, 3175, 4653, 6542, 8901, 11785 }; //sát thương mỗi tinh tổ
	public float distanceAttack;
	float distance, current_time;
	bool isAttacking;
	int damageTower;
	// Use this for initialization
	void Start () {
		skeleton.state.Complete += CompleteAnim;
		skeleton.state.Event += ActiveSkill;
		LayerMask1 = ~(1 << LayerMask.NameToLayer ("Allies") | 1 << LayerMask.NameToLayer ("Bullet") | 1 << LayerMask.NameToLayer ("UnitLight") | 1 << LayerMask.NameToLayer ("MyHouse") | 1 << LayerMask.NameToLayer ("Platform") | 1 << LayerMask.NameToLayer ("Item"));
		// levelTower[2] must be 1 to 10; level 2 gives 550 + 261 = 811.
		damageTower = 550 + IncreaseTower2 [GameManager.levelTower [2] - 1];
	}
	
	// Update is called once per frame
	void Update () {
		current_time += Time.deltaTime;
		if (!GameManager.isStop) {
			hit = Physics2D.BoxCast (pointRay.position, new Vector2 (.1f, 10f), 0, Vector2.right, 50, LayerMask1);
			if (hit.collider != null) {
				distance = Vector3.Distance(hit.collider.transform.position, this.transform.position);
				if (distance < distanceAttack) {
					attack ();
				} else {
					// A running attack is left to finish when the target moves out of range.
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
	int countA = 0;
	void ActiveSkill(Spine.AnimationState state, int trackIndex, Spine.Event e){
		if (e.Data.name == "attack1_1") {
			// If the event fires more than once in a play, only the first spawns a bullet, though
			// each deals damage.
			if (countA == 0) {
				Instantiate (BulletLighting,this.transform.position + new Vector3(1.8f,-0.3f,0), Quaternion.identity);
				countA++;
			}

			_hitTarget.KillEnemy (3.5f, damageTower,true,true);
		}
	}
	void CompleteAnim(Spine.AnimationState state, int trackIndex, int count){
		countA = 0;
		if (state.ToString () == "attack1") {
			SetAnim ("stand", true);
			current_time = 0;
		}
		isAttacking = false;
	}
	public void attack(){
		// At exactly 1 neither branch runs.
		if (current_time > 1) {
			isAttacking = true;
			SetAnim ("attack1", false);
		}else if(current_time < 1){
			SetAnim ("stand", true);
		}
	}
	void SetAnim(string nameAnim, bool loop){
		// Skipping the current animation keeps per-frame calls from restarting it.
		if (skeleton.AnimationName != nameAnim) {
			skeleton.state.SetAnimation (0, nameAnim, loop);
		}
	}
	public GameObject BulletLighting;
}

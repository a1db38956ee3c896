/*
 * Each frame while the game runs, box-casts rightward for the first collider off the excluded
 * layers; if it lies within distanceAttack, the beam object is shown and its line drawn toward it,
 * else hidden. Damage, set once from the tower level, lands at most once per second.
 */
using UnityEngine;

public class TowerLaze : MonoBehaviour {
	public GameObject Lighting;
	RaycastHit2D hit;
	public Transform pointRay, pointAttack;
	LayerMask LayerMask1;
	private int[] IncreaseTower1 = new int[10] { 0, 220, 543, 1012, 1693, 2628, 3869, 5470, 7480, 9944 }; //sát thương mỗi tinh tổ
	public float distanceAttack;
	float distance, current_time;
	bool isAttacking;
	int damageTower;
	LineRenderer line;
	// Use this for initialization
	void Start () {
		line = Lighting.GetComponent<LineRenderer> ();
		// levelTower[1] must be 1 to 10; level 3 gives 346 + 543 = 889.
		damageTower = 346 + IncreaseTower1 [GameManager.levelTower [1] - 1];
		// Inverted mask: the cast hits every layer except these six.
		LayerMask1 = ~(1 << LayerMask.NameToLayer ("Allies") |1 << LayerMask.NameToLayer ("Bullet") | 1 << LayerMask.NameToLayer ("UnitLight") | 1 << LayerMask.NameToLayer ("MyHouse") | 1 << LayerMask.NameToLayer ("Platform") | 1 << LayerMask.NameToLayer ("Item"));

		
	}
	
	// Update is called once per frame
	void Update () {
		// Time also builds up while stopped, as for the other towers.
		current_time += Time.deltaTime;
		if (!GameManager.isStop) {
			hit = Physics2D.BoxCast (pointRay.position, new Vector2 (.1f, 10f), 0, Vector2.right, 50, LayerMask1);
			if (hit.collider != null) {
				distance = Vector3.Distance(hit.collider.transform.position ,this.transform.position);
				if (distance< distanceAttack) {
					Lighting.SetActive (true);
					attack ();
				} else {
					Lighting.SetActive (false);
				}
			}else{
				Lighting.SetActive (false);
			}
		} else {
			Lighting.SetActive (false);
		}
	}
	public void attack(){
		
		ShootBeamInDir(hit.collider.transform.position + new Vector3(0,2,0) - pointAttack.position);
	}
	void ShootBeamInDir(Vector2 dir) {
		line.positionCount = 2;
		line.SetPosition(0, pointAttack.position);

		// Stops 0.2 units short of the hit point, along a direction aimed 2 units above the
		// target's pivot.
		Vector3 beamEnd = hit.point - dir.normalized * .2f;

		if(current_time > 1f){
			// The hit object must carry an EnemyController.
			hit.collider.gameObject.GetComponent<EnemyController> ().get_hitPlayer (damageTower,true);
			current_time = 0;
		}
		line.SetPosition (1, beamEnd);
	}
}

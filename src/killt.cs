/*
 * Each frame, a living ally destroys itself once jishiq on "moshi" reports qing and starts dying
 * when health reaches 0. Otherwise it compares the closest "t" object with the player, runs toward
 * the nearer one until within 3 units, then holds still and attacks through a coroutine. canAttack
 * allows only one attack at a time, and a hit lands only if the target is still within 3 units
 * after the delay.
 */
using UnityEngine;
using System.Collections;  
using UnityEngine.AI;
using LitJson;

/// <summary>
/// Ally that chases and strikes whichever is nearer: the closest object tagged "t" or the
/// infected player.
/// </summary>
public class killt : MonoBehaviour
{
	private NavMeshAgent navAgent;
	public float health;
	public Animator animator;
	public float patrolSpeed;
	public GameObject nearestTarget;
	private float distance;
	public float targetDistance;
	public float attackDelay;
	public float attackCooldown;
	public float attackDamage;
	public bool canAttack=true;
	private GameObject roundObject;
	public AudioSource attackSound;
	private bool alive;
	//追踪玩家
	private GameObject player;
	private float playerDistance;
	// Use this for initialization
	void Start () {
		alive=true;
		navAgent = this.GetComponent<NavMeshAgent> ();
		animator = gameObject.GetComponent<Animator> ();
		roundObject = GameObject.Find ("moshi");
		player = GameObject.FindGameObjectWithTag ("Player");
	}


	// Update is called once per frame
	void Update () {
		if (alive) {
			if (roundObject.GetComponent<jishiq> ().qing) {
				Destroy (this.gameObject);
			}
			if (health <= 0) {
				// This runs once, because alive turns false below, so the round counter drops by
				// one per death. Disabling the collider and agent stops the body blocking and
				// moving before it is destroyed 3 seconds later.
				roundObject.GetComponent<RoundManager> ().ctsil--;
				animator.SetBool ("over", true);
				attackSound.Play ();
				this.gameObject.transform.GetComponent<Collider> ().enabled=false;
				navAgent.enabled = false;
				alive = false;
				Destroy (this.gameObject, 3f);
			} else {
				FindNearestTarget ();
				// Only an infected player is a target: a living one counts as infinitely far.
				playerDistance = player.GetComponent<PlayerState> ().IsAlive ? Mathf.Infinity : Vector3.Distance (this.transform.position, player.transform.position);

				// Ties go to the player branches. With no "t" objects, targetDistance is infinite,
				// so only an infected player is chased.
				if (targetDistance < playerDistance) {
					if (targetDistance >= 3){
						navAgent.speed = 3.5f;
						navAgent.SetDestination(nearestTarget.transform.position);
						animator.SetBool("run",true);
					}else{
						animator.SetBool("run",false);
						// Within 3 units the ally nearly stops, faces the target and starts kii
						// unless an attack is already running.
						navAgent.speed = 0.1f;
						if (canAttack) {
							this.gameObject.transform.LookAt(nearestTarget.transform);
							StartCoroutine ("kii");
						}
					}
				} else if (playerDistance >= 3 && !player.GetComponent<PlayerState> ().IsAlive) {
					navAgent.speed = 3.5f;
					navAgent.SetDestination(player.transform.position);
					animator.SetBool("run",true);
				} else if (!player.GetComponent<PlayerState> ().IsAlive) {
					animator.SetBool("run",false);
					navAgent.speed = 0.1f;
					if (canAttack) {
						this.gameObject.transform.LookAt(player.transform);
						StartCoroutine ("AttackPlayer");
					}
				}
			}
		}
	}
	IEnumerator kii(){
		canAttack = false;
		animator.SetTrigger ("ki");
		yield return new WaitForSeconds (attackDelay);
		HitTarget ();
		yield return new WaitForSeconds (attackCooldown);
		canAttack = true;
	}
	IEnumerator AttackPlayer(){
		canAttack = false;
		animator.SetTrigger ("ki");
		yield return new WaitForSeconds (attackDelay);
		HitPlayer ();
		yield return new WaitForSeconds (attackCooldown);
		canAttack = true;
	}
	void HitPlayer(){
		// The check uses the distance last computed in Update, so a player who has moved beyond 3
		// units during the delay is not hit.
		if (player.GetComponent<PlayerState>().Health>0&&playerDistance < 3) {
			player.GetComponent<PlayerState>().Health -= attackDamage;
			player.GetComponent<PlayerState>().HitState = 2;
		}
	}

	void HitTarget(){
		if (nearestTarget != null && nearestTarget.GetComponent<ZombieAgent>().Health>0&&targetDistance < 3) {
			nearestTarget.GetComponent<ZombieAgent>().Health -= attackDamage;
			nearestTarget.GetComponent<ZombieAgent>().HealthStage = 2;
			nearestTarget.GetComponent<ZombieAgent>().IsMutated = false;
		}
	}
	//最近敌人
	void FindNearestTarget(){

		nearestTarget = GameObject.FindWithTag ("t");

		// The scan compares squared distances and computes a true distance only for a new closest.
		// For example, targets at 4 and 2 units give 16 and 4, leaving targetDistance at 2.
		if (GameObject.FindGameObjectsWithTag ("t") != null) {
			GameObject[] targets = GameObject.FindGameObjectsWithTag ("t");           
			distance = Mathf.Infinity;
			targetDistance = Mathf.Infinity;
			Vector3 position = transform.position;
			foreach (GameObject go in targets) {
				Vector3 diff = go.transform.position - position;   
				float curDistance = diff.sqrMagnitude;
				if (curDistance < distance) {
					nearestTarget = go;
					targetDistance = Vector3.Distance (this.transform.position, go.transform.position);
					distance = curDistance;
				}
			}
		} 

	}
		
}

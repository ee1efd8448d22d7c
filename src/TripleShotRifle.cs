/*
 * Fires a weapon from input or automatically. Each fire cycle casts two rays through the screen
 * centre, and if shooting continues a chained cycle casts two more at 200 damage. A stab casts one
 * 800-damage ray. canShoot and canStab gate the cycles and are reopened when each coroutine ends,
 * while autoFire and autoStab start cycles whenever the gates allow. Rays that hit objects tagged
 * "t" damage their ZombieAgent; other hits leave a 5.5-second mark.
 */
using UnityEngine;
using System.Collections;

public class TripleShotRifle : MonoBehaviour {
	private FP_Input playerInput;

	public float startTime;
	private Animator animator;
	public bool isFiring=false;

	private Camera _camera;

	private GameObject roundObject;
	public int enemyCount;
	public GameObject hitMark1,hitMark2,hitMark3;
	public float range;
	public AudioSource reloadSound,secondReloadSound,stabSound;
	public GameObject weaponName;
	public GameObject canvasObject;
	public int damage;
	private int baseDamage;
	public bool canStab;
	public float shotDelay1;
	public float shotDelay2;
	public float shotDelay3;
	public bool autoStab=false,autoFire=false;
	// Use this for initialization
	void Start () {
		canvasObject = GameObject.Find ("Canvass");
		weaponName = GameObject.Find ("sname");
		startTime = Time.time;
		animator = this.gameObject.GetComponent<Animator>();
		GameObject cameraObject = GameObject.Find ("Main Camera");
		GameObject playerObject = GameObject.Find ("Player");
		playerInput = playerObject.GetComponent<FP_Input>();
		_camera = cameraObject.GetComponent<Camera>();
		roundObject = GameObject.Find ("moshi");
		enemyCount = roundObject.GetComponent<RoundManager> ().ctsil;
		baseDamage = damage;
	}


	// Update is called once per frame
	void Update () {
		// On frames without the shoot input, the check below clears isFiring again in the same
		// Update, so Reload then reads false and does not chain.
		if(autoFire){
			isFiring = true;

			if (canShoot) {

				StartFiring ();
			}
		}

		if (autoStab&&canStab) {
			canStab = false;
			StartCoroutine ("Stk");
		}
		// Whenever the weapon label shows another name, as after switching to this weapon, both
		// gates reopen and the label takes this object's name.
		if (this.gameObject.activeSelf&&weaponName.GetComponent<UnityEngine.UI.Text> ().text != this.gameObject.name) {
			canStab = true;
		}
		if (this.gameObject.activeSelf&&weaponName.GetComponent<UnityEngine.UI.Text>().text!=this.gameObject.name) {
			canShoot = true;
			weaponName.GetComponent<UnityEngine.UI.Text> ().text = this.gameObject.name;
		}
		if (playerInput.Shoot())
		{
			isFiring = true;
			if (canShoot) {

				StartFiring ();
			}

		} else {
			isFiring = false;	
		}
		if (playerInput.Tki () && canStab) {
			canStab = false;
			StartCoroutine ("Stk");
		}



	}
	private int markIndex=1;
	IEnumerator Stk()
	{
		stabSound.Play ();
		animator.SetTrigger ("s3");
		markIndex = 1;
		damage = 800;
		yield return new WaitForSeconds (0.6f);
		FireRay ();
		damage = baseDamage;
		yield return new WaitForSeconds (0.9f);
		canStab = true;
	}

	public bool canShoot = true;
	void StartFiring(){
		canShoot = false;
		StartCoroutine ("Reload");
	}

	IEnumerator Reload()
	{
		reloadSound.Play ();
		animator.SetTrigger ("s1");
		markIndex = 1;
		// With delays of 0.1, 0.2 and 0.3, rays go out at 0.1 s and 0.3 s, and the chain decision
		// comes at 0.6 s.
		yield return new WaitForSeconds (shotDelay1);
		FireRay ();
		yield return new WaitForSeconds (shotDelay2);
		FireRay ();
		yield return new WaitForSeconds (shotDelay3);
		if (isFiring) {
			StartCoroutine ("Reloadd");
			// This is set after starting Reloadd and before its first wait ends, so both chained
			// rays deal 200; baseDamage returns after the second.
			damage = 200;
		}else{
			canShoot = true;
		}
	}
	//第二次
	IEnumerator Reloadd()
	{
		animator.SetTrigger ("s2");
		markIndex = 2;
		secondReloadSound.Play ();
		yield return new WaitForSeconds (shotDelay1);
		FireRay ();
		yield return new WaitForSeconds (shotDelay2);
		FireRay ();
		damage = baseDamage;
		yield return new WaitForSeconds (shotDelay3);

		// canShoot reopens only after this last wait, so a full chained cycle takes the sum of the
		// three delays twice.
		canShoot = true;
	}


	void FireRay(){
		Vector3 v3 = new Vector3(_camera.pixelWidth / 2,_camera.pixelHeight / 2, 100000);

		//找到相机射出触屏点的射线
		//射线从camera出发经过点击点即v3，打到物件上互动
		Ray ray = _camera.ScreenPointToRay (v3);

		//检测ray在经过max长度后是否打到碰撞体
		//射线打到碰撞体上的信息存储在RaycastHit对象里。
		RaycastHit info;

		//射线打到物件上后触发函数
		if (Physics.Raycast (ray, out info, range)) {
			//点击者
			GameObject _gameObject = info.collider.gameObject;
			//被击打人
			string _tagname = _gameObject.tag;
			//打到的是僵尸
			if (_tagname == "t") {
				_gameObject.GetComponent<ZombieAgent> ().Health -= damage;
				_gameObject.GetComponent<ZombieAgent>().HealthStage = 2;
				_gameObject.GetComponent<ZombieAgent>().IsMutated = true;
				canvasObject.GetComponent<ObjectiveSequencer> ().ammd1 += damage;
				Animator s = _gameObject.GetComponent<Animator>();
				s.SetTrigger("gut");
			} else {
				// markIndex picks the mark prefab: the first cycle and the stab use hitMark1, the
				// chained cycle uses hitMark2, and any other value keeps hitMark1.
				GameObject markPrefab = hitMark1;
				if(markIndex==1){
					markPrefab = hitMark1;
				}
				if(markIndex==2){
					markPrefab = hitMark2;
				}
				if(markIndex==3){
					markPrefab = hitMark3;
				}
				GameObject mark = Instantiate(markPrefab,info.point,Quaternion.identity);
				mark.transform.LookAt (info.point-info.normal);
				Destroy(mark,5.5f);
			}
		}
	}
}

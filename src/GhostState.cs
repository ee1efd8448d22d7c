/*
 * Drives a NavMesh guard that patrols random named waypoints while RoundManager.tsil is zero, and
 * otherwise shoots at the nearest object tagged targetTag or at the player. Each frame Update
 * reads the phase from the "moshi" object. In the active phase it runs CheckTransform, which may
 * swap this object for a prefab, then refreshes playerDistance and the nearest target and picks
 * AttackTarget or AttackPlayer. Patrol loops through jcdd choosing a waypoint, MoveToWaypoint
 * walking there, and a roll that decides between guarding and patrolling again. Firing and
 * reloading are coroutines coordinated by canFire and notReloading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class GhostState : MonoBehaviour
{


    NavMeshAgent navAgent;

    /// <summary>
    /// Start overwrites slots 0 to 9 with the scene objects s0 to s9, so the assigned array needs
    /// at least ten entries.
    /// </summary>
    public GameObject[] waypoints;

    public int waypointCount;




    public GameObject nearestTarget;


    public float distance;
    public float spareDistance;
    public string targetTag;

    GameObject player;
    public float playerDistance;


    public GameObject gameController;


    bool isIdlePhase;


    public GameObject tierOnePrefab;
    public GameObject tierTwoPrefab;



    public int pointIndex;

    /// <summary>
    /// Compared with 5 in MoveToWaypoint: Range(0, 9) yields 0 to 8, so the five values 0 to 4 out
    /// of nine make the guard stand still.
    /// </summary>
    public int guardRoll;


    public GameObject targetWaypoint;
    public bool hasTarget;
    public float stopDistance;
    /// <summary>
    /// Refreshed at the end of Update only while hasTarget is set, so MoveToWaypoint decides on the
    /// previous frame's value or the one jcdd computed.
    /// </summary>
    public float targetDistance;

    public bool patrolReady;


  

    public bool isPlayerSafe = true;
    Animator animator;

    public string lastHitName;

    public float spreadMinX;
    public float spreadMaxX;
    public float spreadMinY;
    public float spreadMaxY;

    public GameObject 弹痕;
    public GameObject 火花;
    public float 开枪间隔;
    public AudioSource fireSound;
    public AudioSource reloadSound;

    public int ammo;

    public float damage;
    public float attackRange;
    float nearestDistance;

    public bool hasPromoted;

    /// <summary>
    /// 0 while walking to a waypoint, 1 while waiting for jcdd to pick the next one, 2 while
    /// guarding; only 1 lets Update start jcdd, so a guard in state 2 keeps its post.
    /// </summary>
    public int state = 1;

    /// <summary>
    /// Cleared before jcdd starts so only one patrol coroutine is queued at a time; MoveToWaypoint
    /// sets it again.
    /// </summary>
    bool canPatrol = true;


    bool canFire = true;


    /// <summary>
    /// Firing needs both flags because kii can set canFire back to true while a reload is still
    /// running.
    /// </summary>
    bool notReloading = true;



    // Start is called before the first frame update
    void Start()
    {
        gameController = GameObject.Find("moshi");
        navAgent = GetComponent<NavMeshAgent>();

        animator = this.gameObject.GetComponent<Animator>();

        waypoints[0] = GameObject.Find("s0");
        waypoints[1] = GameObject.Find("s1");
        waypoints[2] = GameObject.Find("s2");
        waypoints[3] = GameObject.Find("s3");
        waypoints[4] = GameObject.Find("s4");
        waypoints[5] = GameObject.Find("s5");
        waypoints[6] = GameObject.Find("s6");
        waypoints[7] = GameObject.Find("s7");
        waypoints[8] = GameObject.Find("s8");
        waypoints[9] = GameObject.Find("s9");


        player = GameObject.FindGameObjectWithTag("Player");

    }

    // Update is called once per frame
    void Update()
    {
        if (gameController.GetComponent<jishiq>().qing)
        {
            // Destroy takes effect at the end of the frame, so the rest of this Update still runs.
            Destroy(base.gameObject);
        }

        waypointCount = waypoints.Length;

        // 先判断 当前游戏进行阶段
        if (gameController.GetComponent<RoundManager>().tsil == 0)
        {
            isIdlePhase = true;
        }

        else
        {
            isIdlePhase = false;
            CheckTransform();
            playerDistance = Vector3.Distance(transform.position, player.transform.position);
            FindNearestTarget();
        }



        if (isIdlePhase == true)
        {
            if (state == 1 && canPatrol == true)
            {
                canPatrol = false;
                StartCoroutine("jcdd");
            }

        }
        else
        {

            // While the player is alive only tagged targets are attacked; once the player is dead,
            // whichever of the player and the nearest target is closer is attacked.
            if (player.GetComponent<PlayerState>().IsAlive == false)
            {
                if (nearestDistance < playerDistance)
                {
                    AttackTarget();
                }
                else
                {
                    AttackPlayer();
                }
            }
            else
            {
                AttackTarget();
            }



        }





        if (patrolReady)
        {
            MoveToWaypoint();

        }


        if (hasTarget)
        {
            targetDistance = Vector3.Distance(transform.position, targetWaypoint.transform.position);
        }



    }

    void AttackTarget()
    {
        // nearestDistance is infinite while no object carries targetTag.
        if (nearestDistance <= attackRange)
        {
            animator.SetBool("run", false);
            this.gameObject.transform.LookAt(nearestTarget.transform);
            if (canFire == true && notReloading == true)
            {
                StartCoroutine("kii");
            }

            // kii has already decremented ammo synchronously this frame, so the shot that takes
            // ammo from 0 to -1 starts the reload at once; from 30 the guard fires 31 shots per
            // magazine.
            if (ammo < 0 && notReloading == true)
            {
                StartCoroutine("rell");
            }
        }
    }

    void AttackPlayer()
    {
        if (playerDistance <= attackRange)
        {
            animator.SetBool("run", false);
            this.gameObject.transform.LookAt(player.transform);
            if (canFire == true && notReloading == true)
            {
                StartCoroutine("kii");
            }

            if (ammo < 0 && notReloading == true)
            {
                StartCoroutine("rell");
            }
        }
    }



    IEnumerator kii()
    {
        ammo--;
        canFire = false;
        animator.SetTrigger("ki");

        fireSound.Play();

        Shoot();
        火花.SetActive(true);
        // 开枪间隔 seconds must pass before canFire allows the next shot.
        yield return new WaitForSeconds(开枪间隔);

        canFire = true;
    }

    IEnumerator rell()
    {
        canFire = false;
        notReloading = false;
        animator.SetBool("rel",true);

        reloadSound.Play();
        yield return new WaitForSeconds(2.8f);

        animator.SetBool("rel", false);

        ammo = 30;

        canFire = true;
        notReloading = true;

    }





    void Shoot()
    {

        // Spread values are local X and Y offsets added to the unit forward vector; for example
        // spreadX 0.1 tilts the ray about 5.7 degrees sideways.
        float spreadX = UnityEngine.Random.Range(spreadMinX, spreadMaxX);
        float spreadY = UnityEngine.Random.Range(spreadMinY, spreadMaxY);

        Vector3 fwd = base.transform.TransformDirection(Vector3.forward);
        RaycastHit hit;
        if (Physics.Raycast(base.transform.position, fwd + base.transform.TransformDirection(new Vector3(spreadX, spreadY, 0)), out hit, 1000))
        {
            Debug.DrawLine(base.transform.position, hit.point, Color.red);
        }
        // On a miss Raycast leaves hit at its default, whose collider is null.
        if (hit.collider == null)
        {
            return;
        }
        GameObject hitObject = hit.collider.gameObject;

        lastHitName = hitObject.name;

        string hitTag = hitObject.tag;

        if (hitTag == "t")
        {

            hitObject.GetComponent<ZombieAgent>().Health -= damage;
            hitObject.GetComponent<ZombieAgent>().IsMutated = false;
            hitObject.GetComponent<ZombieAgent>().HealthStage = 1;

            Animator hitAnimator = hitObject.GetComponent<Animator>();
            hitAnimator.SetTrigger("gut");
        }
        else if (hitTag == "Player")
        {
            hitObject.GetComponent<PlayerState>().Health -= damage;
            hitObject.GetComponent<PlayerState>().HitState = 1;
        }
        else if (hitTag == "Asdn")
        {
            hitObject.GetComponent<Glass>().ShouldBreak = true;
        }
        else
        {
            //弹痕
            GameObject hole = Instantiate(弹痕, hit.point, Quaternion.identity);
            //使子弹方向保持与画线方向一致
            hole.transform.LookAt(hit.point - hit.normal);
            Destroy(hole, 0.5f);

        }


    }





    void MoveToWaypoint()
    {
        hasTarget = true;
        if (targetDistance >= stopDistance)
        {
            navAgent.speed = 3.5f;
            navAgent.SetDestination(targetWaypoint.transform.position);

            animator.SetBool("run", true);

            state = 0;

        }
        else
        {

            if (guardRoll < 5)
            {
                // 站岗状态
                state = 2;

                animator.SetBool("run", false);
                // Clearing patrolReady and hasTarget stops both MoveToWaypoint and the distance
                // refresh, leaving the guard in place.
                patrolReady = false;
                hasTarget = false;

            }
            else
            {

                state = 1;
                canPatrol = true;



                animator.SetBool("run", false);
            }


        }
    }


    IEnumerator jcdd()
    {

        state = 0;

        // Integer Random.Range excludes its upper bound, so pointIndex is 0 to 8.
        pointIndex = UnityEngine.Random.Range(0, 9);

        guardRoll = UnityEngine.Random.Range(0, 9);

        targetWaypoint = waypoints[pointIndex];
        targetDistance = Vector3.Distance(transform.position, targetWaypoint.transform.position);

        yield return new WaitForSeconds(4f);


       
        patrolReady = true;



    }

    void CheckTransform()
    {
        if (isPlayerSafe == false)
        {
            // Moves one count from ctsil to tsil on the RoundManager, then replaces this guard
            // with tierOnePrefab at the same position and rotation.
            gameController.GetComponent<RoundManager>().ctsil--;
            gameController.GetComponent<RoundManager>().tsil++;

            GameObject obj = Instantiate(tierOnePrefab, base.gameObject.transform.position, base.gameObject.transform.rotation);
            // Checked after the increment: tsil 1 becomes 2 and still passes, giving the spawned
            // ZombieAgent 6000 health.
            if (gameController.GetComponent<RoundManager>().tsil <= 2)
            {
                obj.GetComponent<ZombieAgent>().Health = 6000;
            }
            Destroy(base.gameObject);
        }

        // Otherwise, once ctsil is 3 or less, each active guard is replaced by tierTwoPrefab with
        // 7000 health and 500 attack damage.
        else if (gameController.GetComponent<RoundManager>().ctsil <= 3 && hasPromoted == false)
        {
            hasPromoted = true;
            GameObject obj = Instantiate(tierTwoPrefab, base.gameObject.transform.position, base.gameObject.transform.rotation);
            obj.GetComponent<killt>().health = 7000f;
            obj.GetComponent<killt>().attackDamage = 500f;
            Destroy(base.gameObject);
        }
    }

    void FindNearestTarget()
    {

        nearestTarget = GameObject.FindWithTag(targetTag);


        if (GameObject.FindGameObjectsWithTag(targetTag) != null)
        {

            GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
            distance = Mathf.Infinity;
            nearestDistance = Mathf.Infinity;
            Vector3 position = this.transform.position;
            foreach (GameObject candidate in targets)
            {
                Vector3 diff = candidate.transform.position - position;
                // Squared lengths order candidates without a square root, and the true distance is
                // computed only when a closer one is found. Example: candidates 3 and 4 units away
                // give 9 and 16, so the first wins and nearestDistance is 3.
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    nearestTarget = candidate;
                    nearestDistance = Vector3.Distance(transform.position, candidate.transform.position);
                    distance = curDistance;
                }
            }
        }
    }
}

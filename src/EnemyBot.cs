/*
 * Drives a NavMesh bot that walks between named spawn points, finds the nearest object tagged with
 * TargetTag, and shoots it or the player when a ray reaches it with nothing in between. Each frame
 * Update checks the GameController flag ecl. While CanShoot is true, Update runs the sight check
 * and then the patrol step. The fire coroutines clear CanShoot for 开枪间隔 seconds, which also stops
 * the agent between shots. IsBusy is shared by the waypoint wait and the fight, and IsAlerted
 * records which of the two set it. Shots are raycasts with random spread that subtract Damage from
 * EnemyHealth or PlayerHealth, and Reload refills Ammo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
public class EnemyBot : MonoBehaviour
{
    /// <summary>
    /// Start fetches both the agent and the animator. The code sets agent speed and the "run" bool
    /// together, so movement and animation stay in step.
    /// </summary>
    NavMeshAgent agent;
    public bool CanMove = true;
    public float Speed;
    public GameObject Target;
    public float distance;
    public string TargetTag;
    public float timer;
    public int SpawnCount;
    public int RandomSpot;
    public GameObject player;
    public float AttackRange;
    Animator animator;
    /// <summary>
    /// Offsets in the bot's local X and Y, added to its unit forward vector before each shot ray.
    /// For example, kx = 0.1 tilts the ray 0.1 units sideways per unit forward.
    /// </summary>
    public float SpreadXMin;//x
    public float SpreadXMax;
    public float SpreadYMin;//y
    public float SpreadYMax;
    public GameObject 弹痕, 火花;
    public bool CanShoot = false;
    public float 开枪间隔;
    public AudioSource ShotSound;
    public AudioSource ReloadSound;
    public int Ammo;
    public float Damage;
    /// <summary>
    /// False only while Reload runs. It blocks new shots and a second overlapping reload.
    /// </summary>
    private bool canFire = true;
    /// <summary>
    /// Start fills slots 0 to 12 by name, so the array must already have at least 13 elements.
    /// </summary>
    public GameObject[] SpawnPoints;
    public GameObject[] Platforms;
    public GameObject Controller;
    public bool HasWaypoint = false;
    public int WaypointIndex = 0;
    /// <summary>
    /// Set by WaitAtWaypoint or by a successful sight check. While it is true, MoveToWaypoint
    /// neither moves the agent nor starts another wait.
    /// </summary>
    public bool IsBusy = false;
    public float DistanceToWaypoint;
    public float DistanceToPlayer;
    public float DistanceToTarget;
    public GameObject CurrentWaypoint;
    public bool IsAlerted = false;
    // Start is called before the first frame update
    void Start()
    {
        // Update reads GameController from this object every frame, so an object named "FE" must
        // exist in the scene.
        Controller = GameObject.Find("FE");
        timer = 8.0f;
        animator = gameObject.GetComponent<Animator>();
        agent = GetComponent<NavMeshAgent>();
        // "t" selects the objects s0 to s12 and "ct" selects m0 to m12. Any other tag leaves
        // SpawnPoints as it was assigned.
        if (TargetTag == "t")
        {
            SpawnPoints[0] = GameObject.Find("s0");
            SpawnPoints[1] = GameObject.Find("s1");
            SpawnPoints[2] = GameObject.Find("s2");
            SpawnPoints[3] = GameObject.Find("s3");
            SpawnPoints[4] = GameObject.Find("s4");
            SpawnPoints[5] = GameObject.Find("s5");
            SpawnPoints[6] = GameObject.Find("s6");
            SpawnPoints[7] = GameObject.Find("s7");
            SpawnPoints[8] = GameObject.Find("s8");
            SpawnPoints[9] = GameObject.Find("s9");
            SpawnPoints[10] = GameObject.Find("s10");
            SpawnPoints[11] = GameObject.Find("s11");
            SpawnPoints[12] = GameObject.Find("s12");

        }
        else if (TargetTag == "ct")
        {
            SpawnPoints[0] = GameObject.Find("m0");
            SpawnPoints[1] = GameObject.Find("m1");
            SpawnPoints[2] = GameObject.Find("m2");
            SpawnPoints[3] = GameObject.Find("m3");
            SpawnPoints[4] = GameObject.Find("m4");
            SpawnPoints[5] = GameObject.Find("m5");
            SpawnPoints[6] = GameObject.Find("m6");
            SpawnPoints[7] = GameObject.Find("m7");
            SpawnPoints[8] = GameObject.Find("m8");
            SpawnPoints[9] = GameObject.Find("m9");
            SpawnPoints[10] = GameObject.Find("m10");
            SpawnPoints[11] = GameObject.Find("m11");
            SpawnPoints[12] = GameObject.Find("m12");

        }
        player = GameObject.FindGameObjectWithTag("Player");
        HasWaypoint = false;
        IsAlerted = false;
        IsBusy = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The player is looked up again each frame, so a replaced player object is picked up.
        player = GameObject.FindGameObjectWithTag("Player");
        if (Controller.GetComponent<GameController>().ecl)
        {
            if (CanShoot)
            {
                FindNearestTarget();
                DistanceToPlayer = Vector3.Distance(transform.position, player.transform.position);
                if (Target != null)
                {
                    DistanceToTarget = Vector3.Distance(transform.position, Target.transform.position);
                    // Only bots whose own tag is "t" consider the player, and they check whichever
                    // of player and Target is closer. For example, player at 12 and target at 20
                    // leads to CanSeePlayer. Other bots check only Target.
                    if (gameObject.tag == "t")
                    {
                        if (DistanceToPlayer < DistanceToTarget)
                        {
                            CanSeePlayer();
                        }
                        else
                        {
                            CanSeeTarget();
                        }
                    }
                    else
                    {
                        CanSeeTarget();
                    }
                }

                // Patrol runs in the same frame as the sight check. A successful check sets
                // IsBusy, which then freezes MoveToWaypoint.
                if (HasWaypoint)
                {
                    MoveToWaypoint();
                }
                else
                {
                    // Range with int arguments excludes the maximum, so this picks 1 to 12 and
                    // SpawnPoints[0] is never a waypoint. The value 1000 only stands until
                    // MoveToWaypoint measures the real distance.
                    WaypointIndex = UnityEngine.Random.Range(1, 13);
                    CurrentWaypoint = SpawnPoints[WaypointIndex];
                    DistanceToWaypoint = 1000;

                    HasWaypoint = true;
                }
            }
            else
            {
                // CanShoot is false during each shot interval and during Reload, so the bot stands
                // still then.
                agent.speed = 0f;
                animator.SetBool("run", false);
            }
        }
        else
        {
            agent.speed = 0f;
            animator.SetBool("run", false);
        }


    }

    private void MoveToWaypoint()
    {
        DistanceToWaypoint = Vector3.Distance(transform.position, CurrentWaypoint.transform.position);
        if (!IsBusy)
        {
            // StartCoroutine runs WaitAtWaypoint up to its first yield, so IsBusy is already true
            // on the next frame. That stops a second wait from starting while the bot stays within
            // 2 units.
            if (DistanceToWaypoint < 2.0f)
            {
                agent.speed = 0f;
                animator.SetBool("run", false);

                StartCoroutine(WaitAtWaypoint());
            }
            else
            {
                agent.speed = 2.8f;
                agent.SetDestination(CurrentWaypoint.transform.position);
                animator.SetBool("run", true);
            }
        }

    }
    IEnumerator WaitAtWaypoint()
    {
        IsBusy = true;
        yield return new WaitForSeconds(5.1f);
        IsBusy = false;
        // Clearing HasWaypoint makes Update choose a new random waypoint on the next frame.
        HasWaypoint = false;
    }
    void FindNearestTarget()
    {
        // Starts from any tagged object, then the loop keeps the one with the smallest squared
        // distance. The distance field holds that squared value, so an offset of (3, 4, 0) stores
        // 25. With no tagged object, Target stays null and Update skips the sight check.
        Target = GameObject.FindWithTag(TargetTag);
        if (GameObject.FindGameObjectsWithTag(TargetTag) != null)
        {
            GameObject[] targets;
            targets = GameObject.FindGameObjectsWithTag(TargetTag);
            distance = Mathf.Infinity;
            Vector3 position = transform.position;
            foreach (GameObject go in targets)
            {
                Vector3 diff = go.transform.position - position;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    Target = go;
                    distance = curDistance;
                }
            }
        }
    }
    private bool CanSeeTarget()
    {
        // The ray goes from this pivot toward the target's pivot. Sight counts only if the first
        // collider hit belongs to Target's own GameObject.
        Ray ray = new Ray(transform.position, Target.transform.position - transform.position);

        Debug.DrawRay(transform.position, Target.transform.position - transform.position, Color.blue);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.collider && hitInfo.collider.gameObject == Target)
            {
                CanShoot = false;
                // IsBusy stays true while engaged so MoveToWaypoint does not send the agent off
                // mid-fight; IsAlerted marks that it was the fight, not a wait, that set it.
                IsBusy = true;
                IsAlerted = true;
                AttackTarget();
            }
            else
            {

                // Losing sight sets CanShoot true again so patrol resumes. IsBusy is released only
                // if the fight had set it, so a running waypoint wait is not cut short.
                CanShoot = true;
                if (IsAlerted) { IsBusy = false; }
                IsAlerted = false;
            }
        }
        return false;

    }
    private bool CanSeePlayer()
    {

        // Mirrors CanSeeTarget, aimed at the player.
        Ray ray = new Ray(transform.position, player.transform.position - transform.position);

        Debug.DrawRay(transform.position, player.transform.position - transform.position, Color.blue);
        RaycastHit hitInfo;

        if (Physics.Raycast(ray, out hitInfo))
        {
            if (hitInfo.collider && hitInfo.collider.gameObject == player)
            {
                CanShoot = false;
                IsBusy = true;
                IsAlerted = true;
                AttackPlayer();
            }
            else
            {

                CanShoot = true;
                if (IsAlerted) { IsBusy = false; }
                IsAlerted = false;
            }
        }
        return false;

    }
    private void AttackTarget()
    {
        // The caller has just cleared CanShoot, so while canFire holds, each frame with sight
        // starts a shot.
        if (CanShoot == false)
        {
            if (canFire)
            {
                // Turning the whole transform toward the target matters because ShootTarget casts
                // along this transform's forward vector.
                gameObject.transform.LookAt(Target.transform);
                StartCoroutine(FireAtTarget());
            }
        }

        // FireAtTarget has already decremented Ammo synchronously, so from Ammo = 30 the 31st shot
        // reaches -1 and starts a reload.
        if (Ammo < 0 && canFire)
        {
            StartCoroutine(Reload());
        }
    }
    private void AttackPlayer()
    {
        if (CanShoot == false)
        {
            if (canFire)
            {
                gameObject.transform.LookAt(player.transform);
                StartCoroutine(FireAtPlayer());
            }
        }

        if (Ammo < 0 && canFire)
        {
            StartCoroutine(Reload());
        }
    }
    IEnumerator FireAtTarget()
    {
        Ammo--;
        CanShoot = false;
        animator.SetTrigger("ki");
        ShotSound.Play();
        ShootTarget();
        火花.SetActive(true);
        // CanShoot comes back true after 开枪间隔 seconds, and Update then resumes the sight check.
        // This is what paces the shots.
        yield return new WaitForSeconds(开枪间隔);
        CanShoot = true;
    }
    IEnumerator FireAtPlayer()
    {
        Ammo--;
        CanShoot = false;
        animator.SetTrigger("ki");
        ShotSound.Play();
        ShootPlayer();
        火花.SetActive(true);
        yield return new WaitForSeconds(开枪间隔);
        CanShoot = true;
    }
    /// <summary>
    /// For 2.8 seconds canFire and CanShoot are false, so the bot neither fires nor moves. The
    /// reload then sets Ammo to a fixed 30.
    /// </summary>
    IEnumerator Reload()
    {
        CanShoot = false;
        canFire = false;
        animator.SetBool("rel", true);
        ReloadSound.Play();
        yield return new WaitForSeconds(2.8f);
        animator.SetBool("rel", false);
        Ammo = 30;
        CanShoot = true;
        canFire = true;
    }
    private void ShootTarget()
    {
        // Float Random.Range includes both bounds, and equal min and max give a shot with no
        // spread.
        float kx = UnityEngine.Random.Range(SpreadXMin, SpreadXMax);
        float ky = UnityEngine.Random.Range(SpreadYMin, SpreadYMax);
        Vector3 forwards = transform.TransformDirection(Vector3.forward);
        RaycastHit hitInfo;

        if (Physics.Raycast(transform.position, forwards + transform.TransformDirection(new Vector3(kx, ky, 0)), out hitInfo, 1000))
        {
            Debug.DrawLine(transform.position, hitInfo.point, Color.red);
        }
        // On a miss, hitInfo keeps its default value with a null collider, so the method returns
        // without any effect.
        if (hitInfo.collider == null)
        {
            return;
        }
        GameObject hitObject = hitInfo.collider.gameObject;
        string hitTag = hitObject.tag;
        if (hitTag == TargetTag)
        {
            // Any object hit with TargetTag must carry EnemyHealth and an Animator. Once its hp
            // reaches zero, IsBusy is released so this bot can patrol again.
            hitObject.GetComponent<EnemyHealth>().hp -= Damage;
            hitObject.GetComponent<EnemyHealth>().pl = false;
            if (hitObject.GetComponent<EnemyHealth>().hp <= 0)
            {
                IsBusy = false;
            }
            Animator hitAnimator = hitObject.GetComponent<Animator>();
            hitAnimator.SetTrigger("gut");
        }
        else
        {
            // Bullet marks appear on every non-target hit. LookAt toward the point minus the
            // normal turns the mark to face into the surface, and the mark is destroyed after 5.5
            // seconds.
            GameObject hole = Instantiate(弹痕, hitInfo.point, Quaternion.identity);
            hole.transform.LookAt(hitInfo.point - hitInfo.normal);
            Destroy(hole, 5.5f);
        }

    }
    private void ShootPlayer()
    {
        float kx = UnityEngine.Random.Range(SpreadXMin, SpreadXMax);
        float ky = UnityEngine.Random.Range(SpreadYMin, SpreadYMax);
        Vector3 forwards = transform.TransformDirection(Vector3.forward);
        RaycastHit hitInfo;

        if (Physics.Raycast(transform.position, forwards + transform.TransformDirection(new Vector3(kx, ky, 0)), out hitInfo, 1000))
        {
            Debug.DrawLine(transform.position, hitInfo.point, Color.red);
        }
        if (hitInfo.collider == null)
        {
            return;
        }
        GameObject hitObject = hitInfo.collider.gameObject;
        string hitTag = hitObject.tag;
        // Only an object tagged "Player" takes damage, and PlayerHealth is flagged to play its hit
        // sound.
        if (hitTag == "Player")
        {
            hitObject.GetComponent<PlayerHealth>().HealthPoints -= Damage;
            hitObject.GetComponent<PlayerHealth>().PlaySoundRequested = true;
        }
        else
        {
            GameObject hole = Instantiate(弹痕, hitInfo.point, Quaternion.identity);
            hole.transform.LookAt(hitInfo.point - hitInfo.normal);
            Destroy(hole, 5.5f);
        }

    }



}

/*
 * Drives an enemy bot. While the RoundManager on the moshi object has a non-zero tsil, Update
 * finds the nearest object tagged stag; once that object is within 30 units, the bot stops its
 * NavMeshAgent, faces it and shoots raycasts. Otherwise the agent walks to scene points s0 to s9,
 * chosen by PickPoint each time the patrol timer fills. The kii and rell coroutines share canFire
 * and notReloading with Update, so a new shot can't start during another shot's interval or during
 * a reload. Start must run first, as it fills Points and caches the agent and Animator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnemyController : MonoBehaviour
{
    NavMeshAgent agent;
    public GameObject CurrentPoint;
    public float DistanceToTarget;
    public GameObject Target;
    public float distance;
    public string stag;
    public float timer;
    public int PointIndex;
    /// <summary>
    /// Start writes indexes 0 to 9, so the array set in the Inspector needs at least ten slots.
    /// </summary>
    public GameObject[] Points;
    /// <summary>
    /// Exclusive upper bound for PickPoint's random index. It must not exceed the Points length,
    /// and a value of 10 allows any of s0 to s9.
    /// </summary>
    public int Sdee;
    public float DistanceToPoint;
    public GameObject player;
    public float SightDistance;
    public bool CanPatrol = true;
    public bool IsAlive = true;
    GameObject ownObject;
    bool canFire = true;
    Animator animator;
    bool notReloading = true;
    public GameObject CorpsePrefab;
    /// <summary>
    /// Set by PickPoint and not cleared in this class. While no target is near and tsil is
    /// non-zero, it keeps CanPatrol false, so the timer stops choosing new points.
    /// </summary>
    bool holdsPoint;
    public string dbug;
    public GameObject ModeObject;
    public GameObject shexian;
    public string HitName;


    public float SpreadMinX;
    public float SpreadMaxX;
    public float shmy;
    public float shny;
    public GameObject 弹痕;
    public GameObject 火花;
    public float 开枪间隔;
    public AudioSource FireSound;
    public AudioSource ReloadSound;
    public int amme;
    public float Damage;
    // Start is called before the first frame update
    void Start()
    {
        ModeObject = GameObject.Find("moshi");
        // Starting at 8 brings the first PickPoint about 2 seconds in, instead of after the full
        // 10.
        timer = 8f;
        ownObject = gameObject;
        animator = gameObject.GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player");
        agent = GetComponent<NavMeshAgent>();
        Points[0] = GameObject.Find("s0");
        Points[1] = GameObject.Find("s1");
        Points[2] = GameObject.Find("s2");
        Points[3] = GameObject.Find("s3");
        Points[4] = GameObject.Find("s4");
        Points[5] = GameObject.Find("s5");
        Points[6] = GameObject.Find("s6");
        Points[7] = GameObject.Find("s7");
        Points[8] = GameObject.Find("s8");
        Points[9] = GameObject.Find("s9");
    }

    // Update is called once per frame
    void Update()
    {
        RoundManager round = ModeObject.GetComponent<RoundManager>();
        // A tsil of 0 skips death checks, targeting and engaging, while the point stop and the
        // patrol timer below still run.
        if (round.tsil == 0) { }
        else
        {
            CheckDeath();
            FindNearestTarget();
            DistanceToTarget = Target ? Vector3.Distance(transform.position, Target.transform.position) : Mathf.Infinity;
        }
        // A bot holding a point stops once it is within 2 units; its target is tracked above.
        if (holdsPoint && DistanceToPoint < 2f)
        {
            agent.speed = 0;
            animator.SetBool("run", false);
        }
        // PickPoint measures the distance again when it picks a new point.
        DistanceToPoint = Vector3.Distance(transform.position, Points[PointIndex].transform.position);
        if (CanPatrol)
        {
            timer = timer + Time.deltaTime;
            if (timer >= 10)
            {
                timer = 0;
                PickPoint();
            }
        }
        if (round.tsil == 0) {}
        else
        {
            if (DistanceToTarget <= 30)
            {
                CanPatrol = false;
                // The NavMeshAgent is disabled while engaging and enabled again once no target is
                // within 30.
                agent.enabled = false;
                animator.SetBool("run", false);
                // Target can't be null here: this branch runs only when FindNearestTarget ran this
                // frame and its target is within 30 units.
                gameObject.transform.LookAt(Target.transform);
                if (canFire && notReloading)
                {
                    // canFire stays false for 开枪间隔 after each shot, so at most one kii starts per
                    // interval.
                    StartCoroutine("kii");
                }
                // Reload waits until amme is below zero. From 30 the bot fires 31 shots; the last
                // one takes amme to -1 and starts rell in that same frame.
                if (amme < 0 && notReloading)
                {
                    StartCoroutine("rell");
                }
            }
            else if (holdsPoint) { CanPatrol = false; agent.enabled = true; }
            else
            {
                CanPatrol = true;
                agent.enabled = true;
            }
        }
    }
    /// <summary>
    /// Everything before the yield runs inside StartCoroutine, so amme and canFire have already
    /// changed when Update checks for a reload just after.
    /// </summary>
    IEnumerator kii()
    {
        amme = amme - 1;
        canFire = false;
        animator.SetTrigger("ki");
        FireSound.Play();
        Shoot();
        火花.SetActive(true);
        yield return new WaitForSeconds(开枪间隔);
        canFire = true;
    }
    /// <summary>
    /// Clearing notReloading blocks kii. A kii still waiting may set canFire back to true
    /// meanwhile, but firing stays blocked until rell ends 2.8 seconds later with amme at 30.
    /// </summary>
    IEnumerator rell()
    {
        canFire = false;
        notReloading = false;
        animator.SetBool("rel", true);
        ReloadSound.Play();
        yield return new WaitForSeconds(2.8f);
        animator.SetBool("rel", false);
        amme = 30;
        canFire = true;
        notReloading = true;
    }
    /// <summary>
    /// The ray starts at the bot and leans off its forward by a random spread sideways and upward.
    /// </summary>
    void Shoot()
    {
        // The offsets are added to the unit forward vector, so a sideways offset of 1 leans the
        // ray about 45 degrees off the aim.
        float spreadX = Random.Range(SpreadMinX, SpreadMaxX);
        float spreadY = Random.Range(shmy, shny);
        Vector3 forward = transform.TransformDirection(Vector3.forward);//一段检测射线的代码
        RaycastHit hit;//获取到弹痕位置
        if (Physics.Raycast(transform.position, forward + transform.TransformDirection(new Vector3(spreadX, spreadY, 0)), out hit, 1000))//当射线碰撞到东西时
        {
            Debug.DrawLine(transform.position, hit.point, Color.red);
        }
        // hit is default when nothing is struck, so a null collider means a miss.
        if (hit.collider == null) { return; }
        GameObject hitObject = hit.collider.gameObject;//获取到碰撞点的物体
        HitName = hitObject.name;
        string hitTag = hitObject.tag;
        // Only tag t takes damage, through the ZombieAgent component such objects must carry. Any
        // other surface gets a 弹痕 instance that is removed after 5.5 seconds.
        if (hitTag == "t")
        {
            hitObject.GetComponent<ZombieAgent>().Health -= Damage;
        }
        else
        {
            GameObject hole = Instantiate(弹痕, hit.point, Quaternion.identity);
            hole.transform.LookAt(hit.point - hit.normal);
            Destroy(hole, 5.5f);
        }
    }
    void CheckDeath()
    {
        if (!IsAlive)
        {
            // Destroy takes effect at the end of the frame.
            Instantiate(CorpsePrefab, ownObject.transform.position, ownObject.transform.rotation);
            Destroy(ownObject);
        }
    }
    void PickPoint()
    {
        int roll = Random.Range(1, 2);
        if (roll == 1)
        {
            dbug = "我在守点";
            holdsPoint = true;
            PointIndex = Random.Range(0, Sdee);
            CurrentPoint = Points[PointIndex];
            DistanceToPoint = Vector3.Distance(transform.position, CurrentPoint.transform.position);
            if (DistanceToPoint >= 2f)
            {
                agent.speed = 3.5f;
                CanPatrol = false;
                gameObject.transform.LookAt(CurrentPoint.transform);
                agent.SetDestination(CurrentPoint.transform.position);
                animator.SetBool("run", true);
                dbug = "go jcd";
            }
            else if (DistanceToPoint < 2f)
            {
                animator.SetBool("run", false);
                agent.speed = 0;
                dbug = "yes jcd";
            }
        }
        else
        {
            PointIndex = Random.Range(0, Sdee);
            CurrentPoint = Points[PointIndex];
            DistanceToPoint = Vector3.Distance(transform.position, CurrentPoint.transform.position);
            if (DistanceToPoint >= 2f)
            {
                CanPatrol = false;
                agent.speed = 3.5f;
                gameObject.transform.LookAt(CurrentPoint.transform);
                agent.SetDestination(CurrentPoint.transform.position);
                animator.SetBool("run", true);
            }
            else
            {
                CanPatrol = true;
                agent.speed = 0;
                animator.SetBool("run", false);
            }
        }
    }
    void FindNearestTarget()
    {
        Target = GameObject.FindWithTag(stag);
        if (GameObject.FindGameObjectsWithTag(stag) != null)
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag(stag);
            // distance holds squared lengths, so no square roots are taken: targets 3 and 5 units
            // away give 9 and 25, and the first wins. DistanceToTarget in Update holds the real
            // distance.
            distance = Mathf.Infinity;
            Vector3 pos = transform.position;
            foreach (GameObject obj in targets)
            {
                Vector3 diff = obj.transform.position - pos;
                float curDistance = diff.sqrMagnitude;
                if (curDistance < distance)
                {
                    Target = obj;
                    distance = curDistance;
                }
            }
        }
    }
}

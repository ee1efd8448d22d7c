/*
 * Drives one ghost agent on a NavMesh while the jishiq match runs. Each frame it first handles
 * death, then chases either the player or the nearest object tagged stag. Within strike range it
 * stops and runs a coroutine: Reload infects a ghost or damages a killt, and Reloadd infects or
 * damages the player. CanReload, cleared during either strike, keeps the chase methods from
 * starting further strikes. Depending on HealthStage, a death respawns a stronger ghost at a
 * random m point or lowers RoundManager.tsil, and it leaves a corpse for 8 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class ZombieAgent : MonoBehaviour {
    
    NavMeshAgent agent;
    public float MaxChaseDistance;
    public GameObject Target;
   
    private float distance;

    /// <summary>
    /// Tag whose holders FindNearestTarget considers as targets besides the player.
    /// </summary>
    public string stag;

 

    private GameObject player;

    /// <summary>
    /// Refreshed on each chasing frame; Reloadd reads it after its swing and zeroes it after a hit.
    /// </summary>
    private float playerDistance;

    public Animator Animator;

    /// <summary>
    /// Set by FindNearestTarget and zeroed after an infecting strike; branches that skip the search
    /// read the last value.
    /// </summary>
    private float targetDistance;
    /// <summary>
    /// False while a strike coroutine runs, which stops ChasePlayer and ChaseTarget from starting
    /// another strike.
    /// </summary>
    public bool CanReload = true;
    public GameObject RoundObject;
    /// <summary>
    /// Copy of RoundManager.ctsil, taken on each chasing frame.
    /// </summary>
    public int ctsil;
    public string StatusText;
    /// <summary>
    /// Once false, the player is ignored and only stag targets are hunted; within this class it
    /// starts true and is only ever cleared.
    /// </summary>
    public bool ChaseEnabled = true;
    /// <summary>
    /// Below 300 the Left and Right animators get "s" set true; at 0 or less they are reset and
    /// death is handled.
    /// </summary>
    public float Health;

    
    private bool deathHandled;
    /// <summary>
    /// Needs at least ten slots: Start fills 0 to 9 by name, and respawns use 1 to 9.
    /// </summary>
    public GameObject[] SpawnPoints;
    public GameObject NormalGhostPrefab;
    public GameObject MutantGhostPrefab;
    public Animator LeftAnimator;
    public Animator RightAnimator;
    /// <summary>
    /// 1 respawns a stronger ghost and 2 lowers RoundManager.tsil; any other value only retags the
    /// object and disables its collider when Health drops to 0.
    /// </summary>
    public int HealthStage;
    /// <summary>
    /// Chooses the respawn: MutantGhostPrefab with 6000 health when true, NormalGhostPrefab with
    /// 2000 when false.
    /// </summary>
    public bool 终结;
    /// <summary>
    /// When true, a death sets a flag on the "mark" object's martk and plays the "Get" object's
    /// sound.
    /// </summary>
    public bool IsMutated;
    GameObject mark;
    public GameObject gget;

    bool strikeReady = true;
    public GameObject overe;

    void Start()
    {
        // Each of these names must match an active object when the agent starts, because the
        // component lookups below use the results directly.
        gget = GameObject.Find("Get");
        mark = GameObject.Find("mark");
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
        RoundObject = GameObject.Find("moshi");
        player = GameObject.FindGameObjectWithTag("Player");
        agent = GetComponent<NavMeshAgent>();
        // Target starts as the agent itself until FindNearestTarget assigns a stag holder.
        Target = gameObject;
    }
    
    void Update()
    {
        // jishiq raises qing for 0.2 seconds during a round reset, so every agent running Update
        // in that window destroys itself.
        if (RoundObject.GetComponent<jishiq>().qing)
        {
            Destroy(gameObject);
        }
        if (RoundObject.GetComponent<jishiq>().IsMatchRunning)
        {
            if (Health < 300)
            {
                LeftAnimator.SetBool("s", true);
                RightAnimator.SetBool("s", true);
            }
            if (Health <= 0)
            {
                LeftAnimator.SetBool("s", false);
                RightAnimator.SetBool("s", false);
                // deathHandled makes the death handling run once even though Health stays at or below
                // zero.
                if (!deathHandled)
                {
                    gameObject.tag = "over";
                    gameObject.transform.GetComponent<Collider>().enabled = false;
                    deathHandled = true;
                    if (HealthStage == 1)

                    {
                        HealthStage = 0;
                        agent.enabled = false;
                        // Random.Range(1, 10) with ints yields 1 to 9, so SpawnPoints[0] is never
                        // used here.
                        int spawnIndex = Random.Range(1, 10);
                        if (终结)
                        {
                            GameObject clone = Instantiate(MutantGhostPrefab, SpawnPoints[spawnIndex].transform.position, SpawnPoints[spawnIndex].transform.rotation);
                            ZombieAgent cloneAgent = clone.GetComponent<ZombieAgent>();
                            cloneAgent.Health = 6000;
                            // The clone's tag and collider are set here rather than taken from the
                            // prefab.
                            clone.tag = "t";
                            Collider cloneCollider = clone.transform.GetComponent<Collider>();
                            cloneCollider.enabled = true;
                        }
                        else
                        {
                            GameObject clone = Instantiate(NormalGhostPrefab, SpawnPoints[spawnIndex].transform.position, SpawnPoints[spawnIndex].transform.rotation);
                            ZombieAgent cloneAgent = clone.GetComponent<ZombieAgent>();
                            cloneAgent.Health = 2000;
                            clone.tag = "t";
                            Collider cloneCollider = clone.transform.GetComponent<Collider>();
                            cloneCollider.enabled = true;
                        }
                        if (IsMutated)
                        {
                            martk streak = mark.GetComponent<martk>();
                            streak.kill = true;
                            AudioSource getSound = gget.GetComponent<AudioSource>();
                            getSound.Play();
                        }
                        // Destroy takes effect at the end of the frame; the corpse copy stays for
                        // 8 seconds.
                        GameObject corpse = Instantiate(overe, gameObject.transform.position, gameObject.transform.rotation);
                        Destroy(gameObject);
                        Destroy(corpse, 8);



                    }
                    else if(HealthStage == 2)
                    {
                        agent.enabled = false;
                        RoundManager round =RoundObject.GetComponent<RoundManager>();
                        // A HealthStage 2 death lowers tsil by one, and jishiq ends the round once
                        // tsil reaches 0.
                        round.tsil = round.tsil - 1;
                        GameObject corpse = Instantiate(overe, gameObject.transform.position, gameObject.transform.rotation);
                        Destroy(gameObject);
                        Destroy(corpse, 8);
                        if (IsMutated)
                        {
                            martk streak = mark.GetComponent<martk>();
                            streak.kill1 = true;
                            AudioSource getSound = gget.GetComponent<AudioSource>();
                            getSound.Play();
                        }
                    }





                }
            }
            else if (!player.GetComponent<PlayerState>().IsAlive && RoundObject.GetComponent<RoundManager>().ctsil == 0)
            {
                // With the player not alive and RoundManager.ctsil at 0, the agent halts.
                agent.enabled = false;
                Animator.SetBool("run", false);
            }
            else
            {
                // ctsil is read from RoundManager each frame; one or less means every bot is
                // infected and the player is the only target.
                ctsil = RoundObject.GetComponent<RoundManager>().ctsil;
                // playerDistance is the distance to the player, targetDistance to the nearest tagged target; the
                // closer one is chased.
                playerDistance = Vector3.Distance(transform.position, player.transform.position);
                if (!player.GetComponent<PlayerState>().IsAlive)
                {
                    ChaseEnabled = false;
                }
                if (ChaseEnabled)
                {
                    // At ctsil 1 or less no search runs, so the comparison below uses
                    // targetDistance from an earlier search.
                    if (ctsil <= 1)
                    {
                        StatusText = "ai全部感染追击主角";
                        if (player.GetComponent<PlayerState>().IsAlive)
                        {
                            ChasePlayer();
                        }

                    }
                    else
                    {
                        FindNearestTarget();
                    }
                    // Only a strictly shorter player distance picks the player; a tie goes to the
                    // stag target.
                    if (playerDistance < targetDistance)
                    {
                        StatusText = "主角距离小于其他ai距离开始追击主角";
                        ChasePlayer();


                    }
                    else
                    {
                        StatusText = "主角距离大于其他ai距离，追击其他ai";

                        // At 2 units or more the target is out of reach and is chased; when
                        // closer, the agent stops and strikes, unless ctsil is 1 or less.
                        if (targetDistance >= 2f)
                        {
                            if (ctsil <= 1)
                            {
                                ChasePlayer();
                            }
                            else if (targetDistance >= 2f)
                            {

                                agent.enabled = true;
                                agent.SetDestination(Target.transform.position);
                                Animator.SetBool("run", true);
                            }
                            else if (CanReload)
                            {

                                agent.enabled = false;
                                Animator.SetBool("run", false);
                                StartCoroutine("Reload");
                            }

                        }
                        else if (ctsil <= 1)
                        {
                            ChasePlayer();
                        }
                        else if (CanReload)
                        {

                            agent.enabled = false;
                            Animator.SetBool("run", false);
                            StartCoroutine("Reload");
                        }

                    }
                }
                else
                {
                    // The player is ignored here, so a player who is not alive no longer draws
                    // this agent.
                    StatusText = "主角变异开始追击ai";
                    FindNearestTarget();
                    ChaseTarget();


                }
            }

        }
        else
        {
            // Outside a running match every agent stands still.
            agent.enabled = false;
            Animator.SetBool("run", false);
        }
    }
    void ChasePlayer()
    {
        // Farther than 1.5 units, the agent creeps at 0.5 until the base layer reaches the run
        // state, then moves at 6.5; when closer, it stops and swings at the player.
        if (playerDistance >= 1.5f)
        {

            Animator.SetBool("run", true);
            AnimatorStateInfo state = Animator.GetCurrentAnimatorStateInfo(0);
            if (state.IsName("Base Layer.run"))
            {
                agent.speed = 6.5f;

            }
            else
            {
                agent.speed = 0.5f;
            }



            agent.enabled = true;
            agent.SetDestination(player.transform.position);

        }
        else if (CanReload)
        {

            agent.enabled = false;
            Animator.SetBool("run", false);
            StartCoroutine("Reloadd");
        }
    }
    void ChaseTarget()
    {
        // This stop branch leaves the agent enabled; Reload disables it 0.1 seconds in.
        if (targetDistance >= 2f)
        {

            agent.enabled = true;
            agent.SetDestination(Target.transform.position);
            Animator.SetBool("run", true);
        }
        else if (CanReload)
        {
            Animator.SetBool("run", false);
            StartCoroutine("Reload");
        }


    }

    IEnumerator Reload()
    {
        // strikeReady blocks a second Reload while one is running; it is reset when the strike is over,
        // whether it infected a ghost, hit a killt or missed.
        if (strikeReady)
        {

            strikeReady = false;
            // Faces the target once, before the windup; the agent does not turn again during the
            // strike.
            gameObject.transform.LookAt(Target.transform);

            yield return new WaitForSeconds(0.1f);
            Animator.SetTrigger("ki");
            agent.enabled = false;


            CanReload = false;
            // The targetDistance checked after this wait is whatever Update's searches left during
            // the waits; this coroutine never measures it itself.
            yield return new WaitForSeconds(0.2f);

            // The hit lands only when the target still exists and is within 3.5 units after the
            // 0.3 second windup; else it misses and re-arms. Each killt hit removes 1500 health.
            if (Target != null && targetDistance < 3.5)
            {
                // killt targets are recognised by name. Health drops only while it is positive, so
                // 4000 goes to 2500, 1000 and -500, then takes no more hits.
                if (Target.name.Contains("killt"))
                {
                    if (Target.GetComponent<killt>().health > 0)
                    {
                        Target.GetComponent<killt>().health = Target.GetComponent<killt>().health - 1500;
                    }

                }
                else if (Target.GetComponent<GhostState>().isPlayerSafe)
                {
                    // An infecting strike lasts 0.1 + 0.2 + 0.5 + 0.2 = 1 second before re-arming,
                    // against 0.3 seconds for a miss or a killt hit.
                    Target.GetComponent<GhostState>().isPlayerSafe = false;
                    yield return new WaitForSeconds(0.5f);

                    targetDistance = 0;
                    yield return new WaitForSeconds(0.2f);
                }
            }
            CanReload = true;
            strikeReady = true;


        }

    }
    IEnumerator Reloadd()
    {
        
        // CanReload stays false from the swing until an outcome re-arms it: after 0.5 seconds on a
        // miss or a normal hit, and after 3 seconds on a VIP hit.
        CanReload = false;
        Animator.SetTrigger("ki");

        yield return new WaitForSeconds(0.5f);
        // playerDistance is read after the 0.5 second swing, so a player who moved past 1.5 units
        // in that time, as last measured by Update, is missed.
        if (playerDistance<=1.5f)
        {
            // A living player is made not alive by one hit, and ctee is cleared on RoundManager; a
            // VIP loses 500 health instead.
            if (player.GetComponent<PlayerState>().IsAlive && !player.GetComponent<PlayerState>().svip)
            {
                player.GetComponent<PlayerState>().IsAlive = false;
                CanReload = true;
                playerDistance = 0;
                // With ChaseEnabled off, this agent switches to stag targets from the next frame.
                ChaseEnabled = false;
                RoundManager round = RoundObject.GetComponent<RoundManager>();
                round.ctee = false;

            }
            else if (player.GetComponent<PlayerState>().svip)
            {
                PlayerState playerState = player.GetComponent<PlayerState>();
                // A VIP takes at most one hit every 3 seconds, so 2000 health lasts four hits.
                playerState.Health = playerState.Health - 500;

                yield return new WaitForSeconds(2.5f);
                CanReload = true;
                playerDistance = 0;

            }



        }
        else
        {
            CanReload = true;
        }
    






    }
    void FindNearestTarget()
    {
        // Target falls back to any stag object, and targetDistance keeps its last value when nothing carries
        // the tag.
        Target = GameObject.FindWithTag(stag); ;
        if (GameObject.FindGameObjectsWithTag(stag) != null) //监测是否有某tag的对象存在
        {
            GameObject[] targets = GameObject.FindGameObjectsWithTag(stag);
            // distance tracks the squared distance of the best candidate and targetDistance its
            // true distance. Holders at 3 and 4 units give 9 and then 16, so the first is kept
            // with targetDistance 3.
            distance = Mathf.Infinity; //将distance设置为无穷大
            Vector3 position = transform.position;
            // 遍历
            foreach (GameObject go in targets)
            {
                Vector3 diff = go.transform.position - position;
                float sqrDistance = diff.sqrMagnitude; // 记录坐标差的平方大小（对Vector3的操作即可理解成对坐标轴中的坐标操作）
                if (sqrDistance < distance)
                { //若行进过程中发现新目标机器人，对其进行追赶
                    Target = go;
                    targetDistance = Vector3.Distance(transform.position, go.transform.position);
                    distance = sqrDistance;
                }
            }
        }
    }
}

/*
 * Moves this object's NavMeshAgent toward the object tagged Player whenever it is nearer than
 * chaseRange. Start caches both references, and Update refreshes distanceToPlayer every frame.
 * ChasePlayer sets the run animation, picks the agent speed from the animator's current state and,
 * when stopWhenClose is set, halts inside 1.5 units.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyChaser : MonoBehaviour {


    private NavMeshAgent navAgent;//声明NavMeshAgent

    private GameObject player;//声明怪物的目标

    public float distanceToPlayer;

    public float chaseRange;

    public int hitPoints;

    public Animator animator;

    public bool stopWhenClose;

    // Use this for initialization



    void Start()

    {

        player = GameObject.FindGameObjectWithTag("Player");//把场景中标签为Player的物体赋给player

        navAgent = this.GetComponent<NavMeshAgent>();//把本物体的NavMeshAgent组件赋给navAgent

    }



    // Update is called once per frame

    void Update()

    {

        distanceToPlayer = Vector3.Distance(this.transform.position, player.transform.position);

        if (distanceToPlayer < chaseRange)
        {

            ChasePlayer();

        }

    }

    void ChasePlayer()
    {
        if(distanceToPlayer >= 1.5)
        {
            animator.SetBool("run", true);
            // Speed stays at 0.5 until the animator is actually in the run state, so during the
            // transition frames after SetBool the enemy creeps rather than sprints.
            if(animator.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.run"))
            {
                navAgent.speed = 4.5f;
            }
            else
            {
                navAgent.speed = 0.5f;
            }
            
            navAgent.enabled = true;//当距离够近，怪物开始追逐目标

            navAgent.SetDestination(player.transform.position);//设置目标

        }
        else
            if(stopWhenClose == true)
            {
                navAgent.enabled = false;
                animator.SetBool("run", false);
            }
    }

}

/*
 * Runs a round's setup in phases, one step per frame. Loading spawns one ghost per frame,
 * alternating between two spawn markers, until 15 are stored in ctte. Meanwhile a per-second
 * countdown updates sdew and plays a sound for each of its last ten seconds. Once the countdown
 * reaches zero, the next two frames pick random ghosts: the first pick makes one unsafe and the
 * second replaces one with a boss. A later frame then adjusts tsil once. ctsil and tsil are shown
 * every frame, and jishiq reads them to end the round.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundManager : MonoBehaviour {
    public GameObject sdew;
    //计时器   
    public float timer;
    //倒计时钟   
    public int CountdownSeconds;
    public bool CountdownFinished;
    public GameObject LoadingPanel;
    public AudioSource[] CountdownSounds;
    /// <summary>
    /// Counts ghosts spawned during loading, up to 15, plus one extra once max is set; the boss
    /// swap subtracts one.
    /// </summary>
    public int ctsil;

    /// <summary>
    /// Rises by one per pick and drops by two in the SpawnStage 2 step, so from 0 it goes 1, 2,
    /// then 0.
    /// </summary>
    public int tsil;
    public GameObject GhostPrefab;
    public GameObject renm1;
    public GameObject renm2;
    public float SpawnOffsetA;
    public float SpawnOffsetB;
    public bool max;
    public string ding;

    /// <summary>
    /// Needs at least 15 slots: spawn n is stored at index n-1, and picks read indices 0 to 14.
    /// </summary>
    public GameObject[] ctte;
    public int SpawnStage;
    public AudioSource over;
    public bool oveer;
    public GameObject StartEffect;

    public bool ctee = true;
    public Text InfectedCountText;
    public Text SpawnCountText;
    public bool HasStarted;
    public int mase;
    public GameObject BossPrefab;
    public GameObject textt;

    /// <summary>
    /// Private and untouched by jishiq's reset; after 15 spawns it is false, so the next round
    /// begins on renm2.
    /// </summary>
    bool atFirstSpawn = true;
    public int SpawnPhase = 1;
    void Start()
    {
        
    }
    void Update() {
        InfectedCountText.text = "" + ctsil;
        SpawnCountText.text = "" + tsil;
        // Each loading frame also moves the player to the "Plend" object.
        if (ctsil < 15) {
            if (!max)
            {
                LoadingPanel.SetActive(true);

                GameObject player = GameObject.FindGameObjectWithTag("Player");
                GameObject plend = GameObject.Find("Plend");
                player.transform.position = plend.transform.position;
                ctsil++;
                // atFirstSpawn alternates between renm1 and renm2, so odd spawns go to one side and even
                // spawns to the other.
                if (atFirstSpawn)
                {
                    atFirstSpawn = false;
                    GameObject clone3 = Instantiate(GhostPrefab, renm1.transform.position, renm1.transform.rotation);
                    ctte[ctsil - 1] = clone3;
                    // renm1 gets spawns 1, 3, ..., 15 at z offsets 1.5 to 12; renm2 gets spawns 2
                    // to 14 at offsets 1.5 to 10.5.
                    SpawnOffsetA += 1.5f;


                    Vector3 clone4 = clone3.transform.position;//获取对象位置
                    clone3.GetComponent<Transform>().position = new Vector3(clone4.x, clone4.y, clone4.z + SpawnOffsetA);
                    //把子对象加载至父对象下面
                    clone3.transform.parent = gameObject.transform;
                }
                else
                {
                    atFirstSpawn = true;
                    GameObject clone3 = Instantiate(GhostPrefab, renm2.transform.position, renm2.transform.rotation);
                    ctte[ctsil - 1] = clone3;
                    SpawnOffsetB += 1.5f;


                    Vector3 clone4 = clone3.transform.position;//获取对象位置
                    clone3.GetComponent<Transform>().position = new Vector3(clone4.x, clone4.y, clone4.z + SpawnOffsetB);
                    //把子对象加载至父对象下面
                    clone3.transform.parent = gameObject.transform;
                }
                
            }
            ding = "玩家加载中";
        }
        else
        {
            max = true;
            ding = "玩家加载完成，游戏开始";
        }
        if (max && !HasStarted)
        {
            // Runs once per round, taking ctsil from 15 to 16.
            ctsil++;
            HasStarted = true;
        }

        if (!CountdownFinished)
        {
            if (CountdownSeconds != 0)  //判断是否到时  
            {
                timer += Time.deltaTime; //让数字为秒  
                // Resetting to 0 rather than subtracting 1 drops the overshoot, so each tick takes
                // at least a full second.
                if (timer >= 1.0f) //数字是否为1秒  
                {
                    CountdownSeconds--; //没过1秒数字减一  
                    timer = 0.0f; //计时器再变成0，从新计时  
                    Text countdownText = sdew.GetComponent<Text>(); //获取文本 
                    countdownText.text = "" + CountdownSeconds; //把数字传进文本里面 
                    // Sounds play for counts 10 down to 1, using indices 9 to 0, so
                    // CountdownSounds needs ten entries; a count of 0 plays none.
                    if (CountdownSeconds >= 1 && CountdownSeconds - 1 <= 9)
                    {
                        CountdownSounds[CountdownSeconds - 1].Play();
                    }
                }
            }
            else {
                LoadingPanel.SetActive(false);
                CountdownFinished = true;
                SpawnPhase = 2;
                
            }
        }

        if (CountdownFinished) //判断是否到时  
        {
            // SpawnStage goes from 0 to 1 to 2 over the first frames after the countdown; once it
            // is 2, only the SpawnPhase step runs, and only once.
            if (SpawnStage == 2)
            {
                if (SpawnPhase == 2)
                {
                    SpawnPhase = 1;
                    tsil = tsil - 2;
                    GameObject player = GameObject.FindGameObjectWithTag("Player");
                    if (player.GetComponent<PlayerState>().IsAlive)
                    {
                    }

                }

                
            }
            else {
                SpawnStage++;
                tsil++;
                // Random.Range with ints excludes the upper bound, so pick is 1 to 15 and the pick
                // == 16 branch is never taken.
                int pick = Random.Range(1, 16);
                // The two picks are independent, so the boss can replace the ghost that was made
                // unsafe on the first pass.
                if (SpawnStage > 1)
                {
                    // The second pick replaces the chosen ghost with a boss of 7000 health tagged
                    // "t" and takes that ghost off ctsil.
                    GameObject boss = Instantiate(BossPrefab, ctte[pick - 1].transform.position, ctte[pick - 1].transform.rotation);
                    ZombieAgent bossAgent =boss.GetComponent<ZombieAgent>();
                    bossAgent.Health = 7000;
                    boss.tag = "t";
                    Destroy(ctte[pick - 1]);
                    ctsil--;
                }
                else if (pick == 16)
                {
                    GameObject player = GameObject.FindGameObjectWithTag("Player");
                    player.GetComponent<PlayerState>().IsAlive = false;
                }
                else
                {
                    GhostState ghostState = ctte[pick - 1].GetComponent<GhostState>();
                    ghostState.isPlayerSafe = false;
                    
                }
            }
                
        }
    }
}

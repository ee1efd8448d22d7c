/*
 * Spawns 怪物 at this object's position and rotation in waves of five, then rests 30 seconds before
 * the next wave.
 */
using UnityEngine;

public class MonsterSpawner : MonoBehaviour
{
    public GameObject 怪物;

    public float timer;
    public float timer1;
    public bool isCoolingDown;
    public bool isSpawning;
    public int spawnCount;
    // Start is called before the first frame update
    void Start()
    {
        isSpawning = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSpawning)
        {
            timer += Time.deltaTime;
            // timer is not reset after a spawn, so once it reaches 2 seconds one monster appears
            // each frame until five exist, and the next frame ends the wave.
            if (timer >= 2)
            {
                if (spawnCount < 5)
                {
                    spawnCount++;
                    Instantiate(怪物, this.transform.position, this.transform.rotation);
                }
                else
                {
                    timer = 0;
                    isSpawning = false;
                    isCoolingDown = true;
                    spawnCount = 0;
                }
            }
        }

        if (isCoolingDown)
        {
            timer1 += Time.deltaTime;
            // timer starts from 0 again, so the next wave begins 2 seconds after cooldown.
            if (timer1 >= 30)
            {
                timer1 = 0;
                isSpawning = true;
                isCoolingDown = false;
            }
        }
    }
}

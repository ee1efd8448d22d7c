/*
 * Each frame picks the nearest Enemy-tagged object within 10 degrees of source's forward
 * direction. It then slides this transform toward the point where the line from source to that
 * enemy crosses this transform's own z depth. Awake keeps one static Instance. nearestSqrDistance,
 * nearestOffset and destination carry the choice across frames until nearestOffset is cleared.
 */
using UnityEngine;
public class Target : MonoBehaviour
{
    public Transform source;
    public GameObject destination;
    public static Target Instance;
    private GameObject[] enemies;
    private Vector3 nearestOffset;
     /// <summary>
     /// Kept between frames, so another enemy only takes over when it is strictly nearer than the
     /// best seen since the last reset in the else branch below.
     /// </summary>
     float nearestSqrDistance = float.MaxValue;
    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(this.gameObject);
        }
    }
    void Update()
    {
        enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in enemies)
        {
            Vector3 enemyPosi = source.position - enemy.transform.position;
            // Keeps only enemies within 10 degrees of source's forward; the chosen one is dropped
            // when it leaves, any other is just skipped.
            float forwardAngle = Vector3.Angle(-source.transform.forward, enemyPosi);
            if (forwardAngle > 10f)
            {
                if (enemy == destination) { nearestOffset = Vector3.zero; }
                continue;
            }
            float x = source.position.x - enemy.transform.position.x;
            float y = source.position.y - enemy.transform.position.y;
            float z = source.position.z - enemy.transform.position.z;
            if (z > 500)
            {
                if (enemy == destination) { nearestOffset = Vector3.zero; }
                continue;
            }
            Vector3 k = new Vector3(x, y, z);
            // Enemies are ranked by squared distance from source.
            float realtiveDestance = k.sqrMagnitude;
            if (realtiveDestance < nearestSqrDistance)
            {
                nearestSqrDistance = realtiveDestance;
                nearestOffset = k;
                destination = enemy;
            }
        }
        // Example: source at (0,0,0) and enemy at (2,1,10) give nearestOffset (-2,-1,-10); with
        // this transform at z 5, predictTar is 0.5 and the target point is (1,0.5,5).
        float predictTar = (source.position.z - transform.position.z) / nearestOffset.z;
        if (nearestOffset != Vector3.zero)
        {
            Vector3 destination = new Vector3(source.position.x - nearestOffset.x * predictTar, source.position.y - nearestOffset.y * predictTar,transform.position.z
                );
            transform.position = Vector3.MoveTowards(transform.position, destination, 0.5f);
            // A destroyed target compares equal to null, so clearing the offset lets the else
            // branch reset the search unless another enemy is picked first.
            if(this.destination == null)
            {
                nearestOffset = Vector3.zero;
            }
        }
        else
        {
            nearestSqrDistance = float.MaxValue;
            destination = null;
        }
    }


}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Recomputes the world distance to Target each frame. Target must be assigned, or Update throws.
/// </summary>
public class DistanceTracker : MonoBehaviour
{
    public float Distance;
    public GameObject Target;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Distance = Vector3.Distance(Target.transform.position, gameObject.transform.position);
    }
}

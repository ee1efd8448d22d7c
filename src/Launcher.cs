using UnityEngine;

public class Launcher : MonoBehaviour
{
    public GameObject launchTarget;
    public float launchSpeed;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        

    }

    /// <summary>
    /// Replaces the target's whole velocity, sideways motion included, with launchSpeed straight
    /// up. launchTarget needs a Rigidbody.
    /// </summary>
    public void Launch()
    {
        Rigidbody rb = launchTarget.GetComponent<Rigidbody>();
        rb.velocity = Vector3.up * launchSpeed;
    }

}

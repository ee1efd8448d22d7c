// Stand-in for the first-person controller asset's movement component, not the asset itself.
using UnityEngine;

public class FP_Controller : MonoBehaviour
{
    public float walkSpeed = 10f;
    public float jumpForce = 5f;

    void Update()
    {
        Vector3 move = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
        transform.position += transform.rotation * move * walkSpeed * Time.deltaTime;
        Rigidbody body = GetComponent<Rigidbody>();
        if (body != null && Input.GetButtonDown("Jump"))
            body.velocity = new Vector3(body.velocity.x, jumpForce, body.velocity.z);
    }
}

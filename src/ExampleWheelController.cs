/*
 * Spins a rigidbody wheel with the arrow keys and passes its spin rate to the renderer's material
 * as _MotionAmount every frame.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    private Rigidbody       m_Rigidbody;

    public float            acceleration;
    public Renderer         motionVectorRenderer;

    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises Unity's lower default angular velocity cap so the wheel can reach 100 rad/s.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f, 0f, 0f) * acceleration, ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f, 0f, 0f) * acceleration, ForceMode.Acceleration);
        }

        // Example: -25 rad/s about X gives 0.25; any spin beyond ±25 rad/s is clamped to ±0.25.
        float val = -m_Rigidbody.angularVelocity.x / 100f;
        if (motionVectorRenderer)
        {
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(val, -.25f, 0.25f));
        }
    }
}

// Stand-in for the first-person controller asset's mouse look, not the asset itself.
using UnityEngine;

public class FP_CameraLook : MonoBehaviour
{
    public float LookSensitivity = 5f;
    public float Smooth = 0.1f;

    void Update()
    {
        float ease = Smooth > 0f ? Mathf.Clamp(Time.deltaTime / Smooth, 0f, 1f) : 1f;
        transform.Rotate(-Input.GetAxis("Mouse Y") * LookSensitivity * ease, Input.GetAxis("Mouse X") * LookSensitivity * ease, 0f);
    }
}

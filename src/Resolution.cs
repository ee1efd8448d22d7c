using UnityEngine;

public class Resolution : MonoBehaviour
{
    public Camera mainCamera;
    // Start is called before the first frame update
    void Start()
    {
        mainCamera = Camera.main;
        // Forces a width-to-height ratio of 1.78, roughly 16:9, once at startup, whatever the
        // window size.
        mainCamera.aspect = 1.78f;
    }
}

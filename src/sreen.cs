using UnityEngine;

public class sreen : MonoBehaviour
{
    public Camera mainCamera;
    // Start is called before the first frame update
    void Start()
    {
        // 1.78 approximates 16/9 (≈1.778). The camera aspect stays fixed after Start and does not
        // follow window resizes.
        mainCamera = Camera.main;
        mainCamera.aspect = 1.78f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    
}

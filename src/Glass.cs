using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Breaks on the first frame after ShouldBreak is set, which a gunshot does. Deactivating stops
/// further Updates.
/// </summary>
public class Glass : MonoBehaviour
{
    public AudioSource BreakSound;
    public bool ShouldBreak;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (ShouldBreak)
        {
            BreakSound.Play();
            gameObject.SetActive(false);
        }
    }
}

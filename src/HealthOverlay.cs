using System.Collections;
using UnityEngine;

/// <summary>
/// While see is set the death overlay shows; after the 3 s respawn it hides, the death effect ssd
/// is destroyed and see is cleared.
/// </summary>
public class HealthOverlay : MonoBehaviour {
    public bool see;
    public GameObject ssd;
    public GameObject overlay;

    void Update () {
        if (see && !overlay.activeSelf) {
            overlay.SetActive(true);
            StartCoroutine("hide");
        }
    }
    IEnumerator hide()
    {
        yield return new WaitForSeconds(3f);
        overlay.SetActive(false);
        Destroy(ssd);
        see = false;
    }
}

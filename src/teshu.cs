using UnityEngine;

/// <summary>
/// On the door control: sae is the door the player touched; the "开门" button opens it.
/// </summary>
public class teshu : MonoBehaviour {
    public GameObject sae;

    public void kai () {
        sae.SetActive(false);
    }
}

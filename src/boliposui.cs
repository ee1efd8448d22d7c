using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class boliposui : MonoBehaviour
{
    public GameObject Bullet;
    public GameObject Bullet2;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    private void OnTriggerEnter(Collider GetObj)
    {
        // Only a projectile breaks it, and only while the intact object is still there.
        if (GetObj.name == "Capsule1(Clone)" && Bullet) { ShowHitEffect(); }
    }
    /// <summary>
    /// Removes the intact object and shows the broken one for 10 seconds.
    /// </summary>
    public void ShowHitEffect()
    {
        Destroy(Bullet);
        Bullet2.SetActive(true);
        Destroy(Bullet2, 10f);
    }
}

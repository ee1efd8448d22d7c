using UnityEngine;

/// <summary>
/// A soldier's health; pl is true when the player made the last hit. At 0 or less the soldier
/// is removed.
/// </summary>
public class EnemyHealth : MonoBehaviour {
    public float hp;
    public bool pl;

    void Update () {
        if (hp <= 0) {
            Destroy(gameObject);
        }
    }
}

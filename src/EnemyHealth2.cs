/*
 * Holds a public Health value; its Start and Update methods are empty.
 */
using UnityEngine;

public class EnemyHealth2 : MonoBehaviour {
    public float Health;
    void Start()
    {

    }
    void Update()
    {

    }
}

using UnityEngine;

public class RespawnSpawner : MonoBehaviour {
    public GameObject[] SpawnPointList;
    public int RespawnCount;
	// Use this for initialization
	void Start () {
        // Picks an index from 0 to RespawnCount - 1, but the result is not used.
        int gg = Random.Range(0, RespawnCount);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

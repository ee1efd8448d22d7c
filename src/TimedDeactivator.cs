using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TimedDeactivator : MonoBehaviour {
    public GameObject FlameObject;
    public float timen;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
        // While the object is active a new coroutine starts each frame, and they all hide it timen
        // seconds later.
        if(FlameObject.active)
        {
            StartCoroutine("Reload");
        }
	}
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(timen);
        FlameObject.SetActive(false);
    }
}

/*
 * Gives a single timed sprint. TrySprint shows the effect and trail and starts sed, which raises
 * walkSpeed to 14 for 5 seconds, then sets it to 10 and hides the trail 15 seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SprintAbility : MonoBehaviour {
    public GameObject SprintEffect;
    public GameObject SprintTrail;
    public bool CanSprint;
    public Animator SprintAnimator;

    public FP_Controller temp;
	// Use this for initialization
	void Start () {
        CanSprint = true;
        temp = FindObjectOfType<FP_Controller>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    public void TrySprint()
    {
        // Within this class CanSprint is only set true in Start, so later calls do nothing.
        if (CanSprint)
        {
            CanSprint = false;
            SprintEffect.SetActive(true);
            StartCoroutine("sed");
            SprintTrail.SetActive(true);
        }
    }
    IEnumerator sed()
    {
        temp.walkSpeed = 14.0f;
        SprintAnimator.SetBool("ss",true);
        yield return new WaitForSeconds(5f);
        SprintAnimator.SetBool("ss", false);
        SprintEffect.SetActive(false);
        temp.walkSpeed = 10.0f;
        yield return new WaitForSeconds(15f);
        SprintTrail.SetActive(false);

    }
}

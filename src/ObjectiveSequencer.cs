/*
 * Advances a five-stage sequence in steps of 100 progress. Each step fires the "s1" trigger on the
 * next of the d1 to d5 animators and, 0.2 seconds later, shows that stage's object. After five
 * steps TotalProgress reaches 500, every stage object is hidden, the finale animator fires and the
 * count restarts. Start must find all five animators by name before Update runs a step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectiveSequencer : MonoBehaviour {
	/// <summary>
	/// Pending progress; each frame consumes at most one 100, so 300 pending takes three frames to
	/// use up.
	/// </summary>
	public int ammd1;

	/// <summary>
	/// Selects the next stage, 1 to 5, wrapping from 5 back to 1; any other value still adds to
	/// TotalProgress but triggers no stage.
	/// </summary>
	public int ammd2;

	public int TotalProgress;
    public GameObject Stage1Object;
    public GameObject Stage2Object;
    public GameObject Stage3Object;
    public GameObject Stage4Object;
    public GameObject Stage5Object;

    Animator dm1;

    Animator dm2;

    Animator dm3;

    Animator dm4;

    Animator dm5;
    public GameObject CurrentStageObject;
    public bool ProgressRequested;
    public Animator FinaleAnimator;
    public bool IsFinalStage;

    void Start () 
	{
		GameObject clone = GameObject.Find ("d1");
        GameObject clone1 = GameObject.Find("d2");
        GameObject clone2 = GameObject.Find("d3");
        GameObject clone3 = GameObject.Find("d4");
        GameObject clone4 = GameObject.Find("d5");
        dm1 = clone.GetComponent<Animator>();
        dm2 = clone1.GetComponent<Animator>();
        dm3 = clone2.GetComponent<Animator>();
        dm4 = clone3.GetComponent<Animator>();
        dm5 = clone4.GetComponent<Animator>();
    }
	void Update()
	{
        if (ProgressRequested)
        {
            ProgressRequested = false;
            ammd1 = ammd1 + 100;
        }

		if(ammd1 >= 100) 
		{
            ammd1 = ammd1 - 100;
			TotalProgress = TotalProgress + 100;

            if (ammd2 == 1)
            {

                dm1.SetTrigger("s1");
                ammd2 = 2;
                CurrentStageObject = Stage1Object;
                IsFinalStage=false;
                StartCoroutine("ki");
            }
            else if (ammd2 == 2)
            {

                dm2.SetTrigger("s1");
                ammd2 = 3;
                CurrentStageObject = Stage2Object;
                IsFinalStage=false;
                StartCoroutine("ki");
            }

            else if (ammd2 == 3)
            {

                dm3.SetTrigger("s1");
                ammd2 = 4;
                CurrentStageObject = Stage3Object;
                IsFinalStage=false;
                StartCoroutine("ki");
            }
            else if (ammd2 == 4)
            {

                dm4.SetTrigger("s1");
                ammd2 = 5;
                CurrentStageObject = Stage4Object;
                IsFinalStage=false;
                StartCoroutine("ki");
            }
            else if (ammd2 == 5)
            {

                dm5.SetTrigger("s1");
                ammd2 = 1;
                
                // The fifth step shows no object and leaves CurrentStageObject on Stage4Object;
                // Stage5Object is only touched by the hide below.
                IsFinalStage=true;
                StartCoroutine("ki");
            }

        }
			
			if (TotalProgress >= 500)
			  {
                Stage1Object.SetActive(false);
                Stage2Object.SetActive(false);
                Stage3Object.SetActive(false);
                Stage4Object.SetActive(false);
                Stage5Object.SetActive(false);
                FinaleAnimator.SetTrigger("s1");
                TotalProgress = 0;
			      }
            }
    IEnumerator ki()
    {
        yield return new WaitForSeconds(0.2f);
        // IsFinalStage and CurrentStageObject are read after the wait, so a step taken within
        // those 0.2 seconds decides what this call shows.
        if (!IsFinalStage)
        {
            CurrentStageObject.SetActive(true);
        }
        
    }
}

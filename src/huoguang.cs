/*
 * On start, if LoadingPanel is active, activates one of six variant objects chosen at random and
 * deactivates the other five, then hides LoadingPanel 0.1 seconds later. When the panel is already
 * inactive nothing changes, so the variants keep their scene state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class huoguang : MonoBehaviour {
    public GameObject Variant1Object;
    public GameObject Variant2Object;
    public GameObject Variant3Object;
    public GameObject Variant4Object;
    public GameObject Variant5Object;
    public GameObject Variant6Object;

    public GameObject LoadingPanel;


    /// <summary>
    /// The chosen variant, 1 to 6; it is left unchanged when the panel was inactive at start.
    /// </summary>
    public int VariantIndex;
	// Use this for initialization
	void Start () 
	{
        if(LoadingPanel.active)
        {
            // Random.Range with ints excludes the upper bound, so 7 gives 1 to 6 and exactly one
            // branch below matches.
            VariantIndex = Random.Range(1, 7);
            if (VariantIndex == 1)
            {
                // Each branch sets all six objects, so the result does not depend on which
                // variants started active.
                Variant1Object.SetActive(true);
                Variant2Object.SetActive(false);
                Variant3Object.SetActive(false);
                Variant4Object.SetActive(false);
                Variant5Object.SetActive(false);
                Variant6Object.SetActive(false);
            }
            if (VariantIndex == 2)
            {
                Variant2Object.SetActive(true);
                Variant1Object.SetActive(false);
                Variant3Object.SetActive(false);
                Variant4Object.SetActive(false);
                Variant5Object.SetActive(false);
                Variant6Object.SetActive(false);
            }
            if (VariantIndex == 3)
            {
                Variant3Object.SetActive(true);
                Variant2Object.SetActive(false);
                Variant1Object.SetActive(false);
                Variant4Object.SetActive(false);
                Variant5Object.SetActive(false);
                Variant6Object.SetActive(false);
            }
            if (VariantIndex == 4)
            {
                Variant4Object.SetActive(true);
                Variant2Object.SetActive(false);
                Variant3Object.SetActive(false);
                Variant1Object.SetActive(false);
                Variant5Object.SetActive(false);
                Variant6Object.SetActive(false);
            }
            if (VariantIndex == 5)
            {
                Variant5Object.SetActive(true);
                Variant2Object.SetActive(false);
                Variant3Object.SetActive(false);
                Variant4Object.SetActive(false);
                Variant1Object.SetActive(false);
                Variant6Object.SetActive(false);
            }
            if (VariantIndex == 6)
            {
                Variant6Object.SetActive(true);
                Variant2Object.SetActive(false);
                Variant3Object.SetActive(false);
                Variant4Object.SetActive(false);
                Variant1Object.SetActive(false);
                Variant5Object.SetActive(false);
            }


            // The panel is hidden only after a variant has been chosen, 0.1 seconds after Start.
            StartCoroutine("Reload");
        }
        
	}
    IEnumerator Reload()
    {
        yield return new WaitForSeconds(0.1f);
        // Only the panel is hidden; the chosen variant stays active.
        LoadingPanel.SetActive(false);
    }
	
}

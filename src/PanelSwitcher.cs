/*
 * Flips between two pages: currentPage 12 means panelA is showing and 21 means panelB. Each
 * TogglePage call fires the matching animator trigger and swaps which panel is active.
 */
using UnityEngine;

public class PanelSwitcher : MonoBehaviour {
	public GameObject panelA,panelB,panelC,panelD;
	//是否选中
	public int pageIndex=1,currentPage=12;
	public Animator pageAnimator;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TogglePage(){
		if (currentPage == 12) {
			pageAnimator.SetTrigger ("s2");
			panelA.SetActive (false);
			panelB.SetActive (true);
			currentPage = 21;
		} else if (currentPage == 21) {
			pageAnimator.SetTrigger ("s1");
			panelA.SetActive (true);
			panelB.SetActive (false);
			currentPage = 12;
		}

	}
}

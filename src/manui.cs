/*
 * Menu helpers wired to UI events. TogglePopups shows popupB while panelA is active and popupA
 * otherwise, ShowPanelA and ShowPanelB keep the two panels mutually exclusive, and ToggleObject
 * flips any given object.
 */
using UnityEngine;
using UnityEngine.UI;

public class manui : MonoBehaviour {
	public GameObject panelA, panelB,popupA,popupB;
	//通用ui弹窗
	public string popupText;
	public Text popupLabel;
	public Animator menuAnimator;

	// Use this for initialization
	void Start () {
	}

	public void TogglePopups(){
		if (panelA.active) {
			popupA.SetActive (false);
			popupB.SetActive (true);
		} else {
			popupB.SetActive (false) ;
			popupA.SetActive (true);
		}
	}

	public void ShowPopup(){
		popupA.SetActive (true);
		popupLabel.text = string.Empty + popupText;
	}
	public void HidePopup(){
		popupA.SetActive (false);
	}

	public void ToggleObject(GameObject target){
		if (target.active) {
			target.SetActive (false);
		} else {
			target.SetActive (true);
		}
	}
	/// <summary>
	/// States 1 and 2 each set one animator bool and clear the other, 0 clears both, and any other
	/// value changes nothing.
	/// </summary>
	public void SetMenuState(int state){
		if (state == 1) {
			menuAnimator.SetBool ("s2",false);
			menuAnimator.SetBool ("s1",true);
		}
		if (state == 2) {
			menuAnimator.SetBool ("s1",false);
			menuAnimator.SetBool ("s2",true);
		}
		if (state == 0) {
			menuAnimator.SetBool ("s2",false);
			menuAnimator.SetBool ("s1",false);
		}
	}
	public void ShowPanelA(){
		panelB.SetActive (false);
		panelA.SetActive (true);
	}
	public void ShowPanelB(){
		panelA.SetActive (false);
		panelB.SetActive (true);
	}
}

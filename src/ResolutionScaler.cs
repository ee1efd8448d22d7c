/*
 * At start, sets the CanvasScaler match against a 960×640 reference: screens narrower than 3:2
 * match width, and others match height.
 */
using UnityEngine;

public class ResolutionScaler : MonoBehaviour {
	public GameObject panelOne;
	public GameObject panelTwo;
	// Use this for initialization
	void Start () {
		float ideawidht = 960f;
		float ideahight = 640f;
		float screenwidht = 0f;
		float screenhight = 0f;
		float matchw = 0f;
		screenwidht = Screen.width;
		screenhight = Screen.height;
		float wlh = ideawidht / ideahight;
		float wlh2 = screenwidht / screenhight;
		// For example, 1024×768 gives 1.33, which is below 1.5, so matchw becomes 1.125 and width
		// is matched.
		if (wlh2 < wlh) {
			matchw = wlh/wlh2;
		}
		var canvasScaler = transform.GetComponent<UnityEngine.UI.CanvasScaler> ();
		if (matchw == 0f) {
			canvasScaler.matchWidthOrHeight = 1;		
		} else {
			canvasScaler.matchWidthOrHeight = 0;		
		}
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void ShowPanelTwo(){
		panelTwo.SetActive (true);

	}
}

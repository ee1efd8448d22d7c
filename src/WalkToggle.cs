using UnityEngine;

public class WalkToggle : MonoBehaviour {

	public int triggerFlag;
	public Animator animator;
	public bool walking=true;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		// A one-shot request, cleared at once; each flips "w", which is the inverse of walking.
		if (triggerFlag == 1) {
			triggerFlag = 0;
			if (walking) {
				walking = false;
				animator.SetBool ("w",true);
			}else{
				walking = true;
				animator.SetBool ("w",false);	
			}
		}
	}
}

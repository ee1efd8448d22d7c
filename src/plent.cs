/*
 * Feeds an animator from input each frame. Speed is h²+v² and Direction is damped horizontal
 * input. jump turns on when Fire1 is held in the run state and turns off in any other state.
 */
using UnityEngine;

public class plent : MonoBehaviour {
	public Animator anim;
	public float angspeed=0.25f;
	public bool applyGravity = true; // whether we should apply gravity
	void Start () {
		anim = GetComponent<Animator> ();
		if (anim.layerCount >= 2)
			anim.SetLayerWeight (1, 1);
	}

	void Update () {
		if (anim) { 
			if (anim.GetCurrentAnimatorStateInfo (0).IsName ("Base Layer.run")) {
				if (Input.GetButton ("Fire1"))
					anim.SetBool ("jump", true);
			} else {
			{
					anim.SetBool ("jump", false);}
			}
			
			float h = Input.GetAxis ("Horizontal");
			float v = Input.GetAxis ("Vertical");
			anim.SetFloat ("Speed", h * h + v * v);
			anim.SetFloat ("Direction", h, angspeed, Time.deltaTime);
		}
	}
}

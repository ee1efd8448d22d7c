/*
 * While IsRotationAllowed is false, Update resets TargetObject's world rotation to identity every
 * frame; AllowRotation and BlockRotation flip the flag, which starts true.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotationLock : MonoBehaviour {
    public GameObject TargetObject;
    public bool IsRotationAllowed =true;



	// Use this for initialization
	void Start () {
		
	}
	void Update(){
        if(!IsRotationAllowed)
        {
            TargetObject.transform.rotation = Quaternion.identity;
        }
    }
    public void AllowRotation()
    {
        
        IsRotationAllowed = true;
    }
    public void BlockRotation()
    {
        IsRotationAllowed = false;
    }
}

using UnityEngine;
using UnityEngine.AI;

public class RaycastProbe : MonoBehaviour {
	public float distanceScale;
	public string hitName;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		Probe ();
	}
	private void Probe(){
		// Origin and direction are divided by distanceScale, which must be non-zero; scale 2 turns
		// (4,0,6) into (2,0,3).
		Vector3 forward = transform.TransformDirection(Vector3.forward/distanceScale);
		RaycastHit hit;
		if(Physics.Raycast(transform.position/distanceScale,forward,out hit,100))
		{//在ray长度范围内检测射线碰撞到物体的方法
			Debug.DrawLine (transform.position,hit.point, Color.red);
			//点击者
			GameObject _gameObject = hit.collider.gameObject;

			// Keeps the last name when nothing is hit.
			hitName=_gameObject.name;
		}
	}
}

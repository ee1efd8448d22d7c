using UnityEngine;

/// <summary>
/// No fields, and both Unity callbacks have empty bodies.
/// </summary>
public class UiController : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

/*
 * When a collider tagged "over" enters this trigger, it posts a notice under the object named
 * "Lttes1" and moves the Player-tagged object to the position of the object named "Plend".
 */
using UnityEngine;

public class BugZoneTrigger : MonoBehaviour {

	public GameObject messagePrefab;
	public GameObject messageParent;
	// Use this for initialization
	void Start () {
		messageParent = GameObject.Find ("Lttes1");
	}
	void OnTriggerEnter(Collider collider){
		string _tagname = collider.GetComponent<Collider>().tag;
		if (_tagname == "over") {
			GameObject notice = Instantiate(messagePrefab,messageParent.transform);
			notice.GetComponent<liaot>().messageContent ="误入bug区系统已自动拉回出生地";
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			GameObject plend = GameObject.Find ("Plend");
			player.transform.position = plend.transform.position;
		}
	}
}

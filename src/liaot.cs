using UnityEngine;
using UnityEngine.UI;

public class liaot : MonoBehaviour {
	public string messageContent;
	public Text textLabel;

	// Use this for initialization
	void Start () {
		// Read once; later changes don't show. Removed after 3.5 s.
		textLabel.text = messageContent;
		Destroy (this.gameObject, 3.5f);
	}

	// Update is called once per frame
	void Update () {

	}
}

using UnityEngine;
using UnityEngine.UI;

public class MessageSender : MonoBehaviour {
	public Text messageText;
	public GameObject messagePrefab;

	public void SpawnMessage() {
		//找到生成的父壁物体
		GameObject gameo =  GameObject.Find("liaot");
		// liaot reads messageContent in Start, after Instantiate returns, so it must be set here.
		GameObject so = Instantiate(messagePrefab,gameo.transform);
		so.GetComponent<liaot>().messageContent = "示例工作室："+messageText.text;
	}
}

/*
 * Spawns a message under the object named "liaot", with content made of a fixed prefix followed by
 * messageText's current text.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageSender : MonoBehaviour {
	public Text messageText;
	public GameObject messagePrefab;

	public void SpawnMessage() {
		//找到生成的父壁物体
		GameObject parent =  GameObject.Find("liaot");
		GameObject message = Instantiate(messagePrefab,parent.transform);
		message.GetComponent<liaot>().messageContent = "示例工作室："+messageText.text;
	}
}

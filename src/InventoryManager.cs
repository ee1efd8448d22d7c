/*
 * Builds the inventory UI from counts kept in PlayerPrefs under keys "item0" up to "item" plus
 * max-1, and shows the coin total kept under "gz". For each slot it spawns one originObject1 entry
 * and as many originObject entries as the stored count, and tags them all with a running item id.
 * AddItem raises the stored count for lastItemId and spawns one more entry. ClearItems and
 * RestoreItems only rewrite every slot's count to 0 or 1 and do not rebuild the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryManager : MonoBehaviour
{
	//生成武器
	public GameObject originObject = null;
	public Transform  parentTransForm = null;
	public int index;
	public int max;
	public int itemId;
	public int lastItemId;
	public GameObject originObject1 = null;
	public Transform  parentTransForm1 = null;
	public int unusedCounter;
	public Text coinLabel;
	// Use this for initialization
	void Start()
	{
		InstantiateList ();
		int coins = PlayerPrefs.GetInt("gz");
		coinLabel.text = string.Empty + coins;
	}

	/// <summary>
	/// 克隆物体
	/// </summary>
	public void InstantiateList()
	{
		// itemId starts from its inspector value and is never reset here; with itemId 0 and max 3,
		// the slots get ids 0, 1 and 2, and a second call would continue from 3.
		for(index = 0; index < this.max; index++)
		{
			string key = "item" + index;
			//存储数量查询
			int count = PlayerPrefs.GetInt(key);
			GameObject obj = Instantiate(originObject1, parentTransForm1);
			obj.GetComponent<InventoryItem> ().ItemId = itemId;

			// A count of 0, which is also what a missing key reads as, spawns only the
			// originObject1 entry for that slot.
			if (count == 1) {
				GameObject ob;
				ob = Instantiate (originObject, parentTransForm);
				ob.GetComponent<InventoryItem> ().ItemId = itemId;
				Debug.Log(itemId);
			} else if (count > 1) {
				for (int i = 0; i < count; i++) {
					GameObject ob;
					ob = Instantiate (originObject, parentTransForm);
					ob.GetComponent<InventoryItem> ().ItemId = itemId;
				}
			}
			itemId++;
		}

	}

	public void AddItem(){
		string key = "item" + lastItemId;
		//存储数量查询
		int count = PlayerPrefs.GetInt(key);
		PlayerPrefs.SetInt (key, count + 1);
		GameObject ob;
		ob = Instantiate (originObject, parentTransForm);
		ob.GetComponent<InventoryItem> ().ItemId = lastItemId;

	}
	/// <summary>
	/// 清零
	/// </summary>
	public void ClearItems(){
		for(index = 0; index < this.max; index++)
		{
			string key = "item" + index;
			PlayerPrefs.SetInt(key,0);

		}
	}
	/// <summary>
	/// 恢复
	/// </summary>
	public void RestoreItems(){
		for(index = 0; index < this.max; index++)
		{
			string key = "item" + index;
			PlayerPrefs.SetInt(key,1);

		}
	}

	/// <summary>
	/// 获得金币
	/// </summary>
	public void AddCoins(){
		int coins = PlayerPrefs.GetInt("gz");
		PlayerPrefs.SetInt("gz",coins+1000);
		int newCoins = PlayerPrefs.GetInt("gz");
		coinLabel.text = string.Empty + newCoins;
	}
}

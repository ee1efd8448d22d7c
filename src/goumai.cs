/*
 * Buys the item of the linked entry. Purchase compares the PlayerPrefs "gz" coin balance with the
 * number in PriceText. On success it deducts the price, adds one to that item's stored count,
 * creates an inventory entry under "scc" and refreshes the coin text. Either outcome shows a popup
 * through the manui on "Canvas (1)".
 */
using UnityEngine.UI;
using UnityEngine;

public class goumai : MonoBehaviour {
    public Text CoinsText;
    public Text PriceText;
    public GameObject originObject;
    public GameObject parentTransForm;
    public GameObject items;

    // Use this for initialization
    void Start()

    {

       GameObject coinsObject = GameObject.Find("gzs");
        parentTransForm = GameObject.Find("scc");
        CoinsText = coinsObject.GetComponent<Text>();
    }
    public void Purchase ()
    {
        int coins = PlayerPrefs.GetInt("gz");
       
        // Example: 500 coins and a price of 120 leave 380, and an item count of 0 becomes 1; a
        // balance equal to the price is enough.
        if (coins >= int.Parse(PriceText.text))
        {
            int itemId = items.GetComponent<InventoryItem>().ItemId;
            PlayerPrefs.SetInt("gz", coins - int.Parse(PriceText.text));
            string key = "item" + itemId;
            int count = PlayerPrefs.GetInt(key);
            PlayerPrefs.SetInt(key, count + 1);

            GameObject entry = Instantiate(originObject, parentTransForm.transform);
            // ItemId is assigned before the new entry's Start runs, so its display reads this ID.
            entry.GetComponent<InventoryItem>().ItemId = itemId;
           
            int newCoins =  PlayerPrefs.GetInt("gz");
            CoinsText.text = "" + newCoins;
            GameObject canvas = GameObject.Find("Canvas (1)");
            manui menu = canvas.GetComponent<manui>();
            menu.popupText = "购买成功";
            menu.ShowPopup();
        }
        else
        {
            GameObject canvas = GameObject.Find("Canvas (1)");
            manui menu = canvas.GetComponent<manui>();
            menu.popupText = "GZ币不足";
            menu.ShowPopup();
        }
       
    }
}

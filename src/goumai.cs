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

       GameObject gg = GameObject.Find("gzs");
        parentTransForm = GameObject.Find("scc");
        CoinsText = gg.GetComponent<Text>();
    }
    /// <summary>
    /// The price is parsed from PriceText, so that label must hold a plain integer or int.Parse
    /// throws.
    /// </summary>
    public void Purchase ()
    {
        int gg = PlayerPrefs.GetInt("gz");
       
        if (gg >= int.Parse(PriceText.text))
        {
            int ddd = items.GetComponent<InventoryItem>().ItemId;
            // Coins under key "gz" are reduced before the item count under "item" plus its id is
            // raised, and both are saved.
            PlayerPrefs.SetInt("gz", gg - int.Parse(PriceText.text));
            string qq = "item" + ddd;
            int ss = PlayerPrefs.GetInt(qq);
            PlayerPrefs.SetInt(qq, ss + 1);

            // Adds one inventory entry under scc carrying the bought item id.
            GameObject a = Instantiate(originObject, parentTransForm.transform);
            a.GetComponent<InventoryItem>().ItemId = ddd;
           
            int kkk =  PlayerPrefs.GetInt("gz");
            CoinsText.text = "" + kkk;
            GameObject tee = GameObject.Find("Canvas (1)");
            manui tt = tee.GetComponent<manui>();
            tt.popupText = "购买成功";
            tt.ShowPopup();
        }
        else
        {
            GameObject tee = GameObject.Find("Canvas (1)");
            manui tt = tee.GetComponent<manui>();
            tt.popupText = "GZ币不足";
            tt.ShowPopup();
        }
       
    }
}

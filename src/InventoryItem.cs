/*
 * Fills an item entry's name, picture, price and itsl text from the "Itemn" object's Itemid
 * arrays, indexed by ItemId. zhuang stores ItemId in PlayerPrefs under a key built from the "Ben"
 * panel's ite and the item's itsl.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryItem : MonoBehaviour
{
    public int ItemId;
    public Image ManImage;
    public Text Mantext;
    public Text jiage;
    public Text leixing;

    public GameObject butt;
    public Itemid itens;
        public ItemSlotPanel bens;
    public  string SaveKey;

    void Start()
    {
        itens = GameObject.Find("Itemn").GetComponent<Itemid>();
        bens = GameObject.Find("Ben").GetComponent<ItemSlotPanel>();
        // IDs 100 to 120 inclusive show a fixed label in place of the itgp price and hide butt.
        if (ItemId >= 100 && ItemId <= 120)
        {
            Mantext.text = itens.itname[ItemId];
            ManImage.sprite = itens.ManPic[ItemId];
            jiage.text = "非卖品";
            leixing.text = "" + itens.itsl[ItemId];
            butt.SetActive(false);

        }
        else
        {
            Mantext.text = itens.itname[ItemId];
            ManImage.sprite = itens.ManPic[ItemId];
            jiage.text = "" + itens.itgp[ItemId];
            leixing.text = "" + itens.itsl[ItemId];
        }
    }
    public void zhuang()
    {
        // The parts are joined as text, so ite 2 with itsl 3 gives "B23"; another zhuang with the
        // same pair overwrites the stored ID.
        SaveKey = "B" + bens.ite + itens.itsl[ItemId];
        PlayerPrefs.SetInt(SaveKey, ItemId);
    }
    // Update is called once per frame
    void Update()
    {


    }
}

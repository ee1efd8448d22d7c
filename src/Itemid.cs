/*
 * Holds Inspector-set item sprites, names, integer arrays and UI references; Start is empty, so it
 * adds no runtime behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class Itemid : MonoBehaviour {

    public int Sid;

    public Sprite[] ManPic;


    public string[] itname;


    public int[] itsl;

    public int[] itgp;

    public Image ManImage;

    public Text Mantext;

    public Text jiage;

    public Text leixing;

    public GameObject butt;

    // Use this for initialization
    void Start () {

    }
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A kill notice shows icon, killer and victim, and removes itself after 1.5 seconds.
/// </summary>
public class killse : MonoBehaviour {
    public Image ManImage;
    public Text KillerText;
    public Text VictimText;
    public Sprite KillIconSprite;
    public string KillerName;
    public string VictimName;

    // Use this for initialization
    void Start () {
        ManImage.sprite = KillIconSprite;
        KillerText.text = KillerName;
        VictimText.text = VictimName;
        Destroy(gameObject,1.5f);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

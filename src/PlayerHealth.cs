/*
 * Tracks the player's health and respawn. Start records play's local position, Update plays a
 * requested hit sound and starts the death sequence, and ssa brings the player back after three
 * seconds. OnTriggerEnter reacts to the tag or name of what it touches: it can zero health, set
 * jumpForce to 20, show the door panel or activate dann.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PlayerHealth : MonoBehaviour {
    public float HealthPoints = 100;
    public Transform idde;
	public GameObject SecondaryObject;
	public float StartX;
	public float StartY;
	public float StartZ;
    public GameObject play;
    GameObject deathEffect;
    public GameObject over;
	public bool IsReady;
	public string tag;
	public bool PlaySoundRequested;
	public AudioSource HitSound;
    public GameObject DoorPanel;
    public GameObject DoorLabel;
    public GameObject DoorControl;
    public GameObject dann;
    public GameObject OverlayController;
    // Use this for initialization
    void Start() {
		// The coordinates come from play's local position, but ssa applies them to this object's
		// local position.
		Vector3 start = play.transform.localPosition;
		StartX = start.x;
		StartY = start.y;
		StartZ = start.z;
		IsReady = true;
    }

	// Update is called once per frame
	void Update(){

		// One-shot flag: each set plays HitSound once, on the next frame.
		if(PlaySoundRequested){
			PlaySoundRequested = false;
			HitSound.Play();
		}
        // On death it shows the overlay with a spawned effect and restores 100 points at once; ssa
        // sets IsReady again after the respawn, so this runs once per respawn.
        if (HealthPoints <= 0 && IsReady)
        {
            HealthOverlay overlay = OverlayController.GetComponent<HealthOverlay>();
            overlay.see = true;
            IsReady = false;
            deathEffect = Instantiate(over, idde.position, transform.rotation);
            overlay.ssd = deathEffect;
            HealthPoints = 100;
            play.SetActive(false);
            StartCoroutine("ssa");
		}
	}
    IEnumerator ssa()
    {
        play.SetActive(false);
        gameObject.transform.localPosition = new Vector3( StartX,StartY,StartZ);
        
        yield return new WaitForSeconds(3f);
        // Health is restored again after the wait, so damage taken during the 3 seconds is
        // discarded.
        HealthPoints = 100;
        play.SetActive(true);
        IsReady = true;
    }
    void OnTriggerEnter(Collider collider)
    {
        // The public tag field keeps the tag of the last collider entered.
        tag = collider.GetComponent<Collider>().tag;
        string colliderName = collider.GetComponent<Collider>().name;
       
		// Zeroing health here lets the next Update run the death block.
		if(tag == "over"){
			HealthPoints = 0;
		}
		if(tag == "jump"){
			GetComponent<FP_Controller>().jumpForce = 20;
		}
        if (colliderName == "门")
        {
            DoorPanel.SetActive(true);
            Text label = DoorLabel.GetComponent<Text>();
            label.text = "开门";
            teshu door = DoorControl.GetComponent<teshu>();
            door.sae = collider.gameObject;
        }
        if (tag == "dan")
        {
            dann.SetActive(true);
        }
    }
}

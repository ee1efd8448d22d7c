/*
 * Plays a short highlight for one wheel slot: Trigger queues it, and Update starts the Stk
 * coroutine, which pulses the "tk" animator flag and plays a click.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WheelSlot : MonoBehaviour
{
    public Animator animator;
    public int ItemId;
    public bool triggerPending;
    public bool isAnimating;

    public AudioSource clickSound;


    public Image icon;

    // Start is called before the first frame update
    void Start()
    {
        foreach (Transform child in this.transform)
        {
            
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (triggerPending == true)
        {
            triggerPending = false;
            StartCoroutine("Stk");
        }

    }

    public void Trigger()
    {
        // Calls made during the 0.9 seconds the animation runs are ignored.
        if (isAnimating == false)
        {
            triggerPending = true;
        }
    }

    IEnumerator Stk()
    {
        isAnimating = true;
        // "tk" stays true for 0.1 seconds before the click sound plays and the flag is released.
        animator.SetBool("tk", true);

        yield return new WaitForSeconds(0.1f);

        clickSound.Play();
        animator.SetBool("tk", false);

        yield return new WaitForSeconds(0.8f);

        isAnimating = false;
    }
}

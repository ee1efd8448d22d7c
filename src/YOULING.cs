/*
 * Mirrors round progress from the RoundManager on the same object. Once the countdown has
 * finished, ctsil and tsil go to two texts, and each count of ctsil from 9 down to 3 switches on
 * one stage object; a count of 3 also arms a special object. Pressing E while armed sets svip on
 * the player's PlayerState.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class YOULING : MonoBehaviour
{
    public GameObject[] StageObjects;
    public bool IsSpecial;
    public GameObject SpecialObject;
    public Text RemainingText;
    public Text TotalText;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.E)) { TriggerVip(); }
        RoundManager round = GetComponent<RoundManager>();
        if (round.CountdownFinished)
        {
            RemainingText.text = "" + round.ctsil;
            TotalText.text = "" + round.tsil;
            // Nothing turns stage objects off while the countdown is finished, so objects switched
            // on at higher counts stay on as ctsil falls.
            if (round.ctsil == 9) { StageObjects[0].SetActive(true); }
            if (round.ctsil == 8) { StageObjects[1].SetActive(true); }
            if (round.ctsil == 7) { StageObjects[2].SetActive(true); }
            if (round.ctsil == 6) { StageObjects[3].SetActive(true); }
            if (round.ctsil == 5) { StageObjects[4].SetActive(true); }
            if (round.ctsil == 4) { StageObjects[5].SetActive(true); }
            if (round.ctsil == 3)
            {
                StageObjects[6].SetActive(true);
                // This is set again on every frame ctsil is 3, so clearing it in TriggerVip lasts
                // only until the next such frame.
                IsSpecial = true;
                SpecialObject.SetActive(true);
            }
        }
        if (!round.CountdownFinished)
        {
            StageObjects[6].SetActive(false);
            StageObjects[5].SetActive(false);
            StageObjects[4].SetActive(false);
            StageObjects[3].SetActive(false);
            StageObjects[2].SetActive(false);
            StageObjects[1].SetActive(false);
            StageObjects[0].SetActive(false);
            SpecialObject.SetActive(false);
            IsSpecial = false;
        }
    }
   public void TriggerVip()
    {
        if (IsSpecial)
        {
            IsSpecial = false;
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            player.GetComponent<PlayerState>().svip = true;
        }
    }
}

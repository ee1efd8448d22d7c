/*
 * Keeps the player in one of three modes held in the Mode string: 人类 while alive without svip,
 * svip once svip is set, and t once IsAlive is false. Each mode's setup of models, UI, Health and
 * the walk speed of the FP_Controller found in Start runs only on the frame Mode changes to it.
 * HitState, which this class only resets to 0, decides what happens at zero Health. The fuhuo
 * coroutine respawns the player in mode t.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerState : MonoBehaviour
{
    public GameObject TeamModelA;
    public GameObject TeamModelB;
    public GameObject HumanModel;
    public GameObject VipModel;
    public GameObject HumanUi;
    public float Health;
    public bool svip;
    public bool HasCounted;
    public GameObject Weapon1;
    public GameObject VipWeapon;
    public int HitState;
    public FP_Controller temp;
    public GameObject VipEffect;
    public string Mode;
    public bool SpeedBoost;
    public Text stes;
    public bool IsAlive=true;
    // Start is called before the first frame update
    void Start()
    {
        temp = FindObjectOfType<FP_Controller>();
    }

    // Update is called once per frame
    void Update()
    {
        stes.text = "HP:" + Health;
        if (SpeedBoost)
        {
            // Clearing the flag at once makes each setting give a single weapon show and a single
            // speed change to 10.
            SpeedBoost = false;
            VipWeapon.SetActive(true);
            temp.walkSpeed = 10f;
        }
        if (svip)
        {
            // Mode doubles as a done flag. The else branch sets it, so the setup runs once and
            // later frames only check for defeat.
            if(Mode == "svip")
            {
                if (Health <= 0 && HitState == 1)
                {
                    HitState = 0;
                    VipWeapon.SetActive(false);
                    temp.walkSpeed = 0;
                }
            }
            else
            {
                Mode = "svip";
                Health = 7000;
                VipEffect.SetActive(true);
                temp.walkSpeed = 8;
                TeamModelA.SetActive(false);
                TeamModelB.SetActive(false);
                HumanModel.SetActive(false);
                VipModel.SetActive(true);
                HumanUi.SetActive(false);
            }
        }
        if (!IsAlive)
        {
            if (Mode == "t")
            {
                if (Health <= 0)
                {
                    // HitState is zeroed before fuhuo starts, so one defeat with HitState 1 starts
                    // one respawn. HitState 2 freezes the player with no respawn.
                    if (HitState == 1)
                    {
                        HitState = 0;
                        VipWeapon.SetActive(false);
                        StartCoroutine("fuhuo");
                        temp.walkSpeed = 0;
                    }
                    else if (HitState == 2)
                    {
                        HitState = 0;
                        VipWeapon.SetActive(false);
                        temp.walkSpeed = 0;
                    }
                    else {}
                }
            }
            else
            {
                Mode = "t";
                Health = 7000;
                TeamModelA.SetActive(true);
                TeamModelB.SetActive(true);
                HumanModel.SetActive(false);
                VipEffect.SetActive(false);
            }
            // HasCounted is never cleared here, so this component moves one from ctsil to tsil at
            // most once.
            if (!HasCounted)
            {
                HasCounted = true;
                GameObject roundObject = GameObject.Find("moshi");
                roundObject.GetComponent<RoundManager>().ctsil = roundObject.GetComponent<RoundManager>().ctsil - 1;
                roundObject.GetComponent<RoundManager>().tsil = roundObject.GetComponent<RoundManager>().tsil + 1;
            }
        }
        if (!svip && IsAlive)
        {
            if(Mode == "人类") { }
            else
            {
                Mode = "人类";
                VipEffect.SetActive(false);
                TeamModelA.SetActive(false);
                HumanModel.SetActive(true);
                TeamModelB.SetActive(false);
                VipModel.SetActive(false);
                HumanUi.SetActive(true);
            }
        }
    }
    IEnumerator fuhuo()
    {
        GameObject sname = GameObject.Find("sname");
        // PlayerWeapon compares this text with its object name, so writing over makes the active
        // weapon act as if it had just been switched in.
        if (sname.GetComponent<Text>().text != "over") { sname.GetComponent<Text>().text = "over"; }
        yield return new WaitForSeconds(3.1f);
        VipWeapon.SetActive(true);
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        GameObject respawnPoint = GameObject.Find("m4");
        player.transform.position = respawnPoint.transform.position;
        // Respawn gives 3000 Health, not the 7000 of mode setup, and leaves Mode and IsAlive
        // unchanged.
        Health = 3000;
        temp.walkSpeed = 12;
    }
}

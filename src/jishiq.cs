/*
 * Times each round, ends it and chains rounds together. While the match runs, Update ends the
 * round when, after the countdown, ctsil or tsil on the RoundManager is 0 or below, or when the
 * clock reaches 3 minutes. EndRound shows the result and waits 5 seconds. After the last round it
 * then loads "mian"; otherwise it resets RoundManager and the player for the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class jishiq : MonoBehaviour {
    public float ElapsedSeconds;
    public int WholeSeconds;
	public int Minutes;
	public RoundManager RoundController;
	public Text TimerText;
	public bool IsMatchRunning;

    public int TotalRounds;
    public int CurrentRound;
	public Text RoundText;
	public bool qing;
    public GameObject ResultPanel;


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if(IsMatchRunning){
			RoundManager round= GetComponent<RoundManager>();
			if(round.CountdownFinished){
				if(round.ctsil <=0){

					EndRound();

				}else	if(round.tsil <=0){
					EndRound();
				}
			}

			ElapsedSeconds+=Time.deltaTime;//计时器
			WholeSeconds = (int)ElapsedSeconds;//强制转化int
			// Seconds are not padded, so 1 minute 5 seconds shows "1 : 5", and 60 appears for one
			// frame before the rollover.
			TimerText.text = ""+Minutes+" : "+WholeSeconds;//设置计时器的值
			if(WholeSeconds>=60){
				WholeSeconds = 0;
				// Resetting to 0 drops the part past 60, so each minute runs slightly long.
				ElapsedSeconds = 0;
				Minutes+=1;//实时刷新分钟
				if(Minutes == 3){
					EndRound();//调用结束方法
				}
			}
		}
	}


	void EndRound(){
		ResultPanel.SetActive(true);
		TimerText.text = "3" + " : " + "00";
		IsMatchRunning = false;
		// More than one ctsil left counts as a human win; otherwise it is a ghost win.
		if(RoundController.ctsil > 1){
		print("人类胜利");
		}else{
			print("幽灵胜利");
		}
		StartCoroutine("kenss");

	}
	IEnumerator kenss(){
		
        yield return new WaitForSeconds(5);
     
		if(CurrentRound == TotalRounds){
			
			Application.LoadLevel("mian");
		}else{
		

			GameObject tipPanel = GameObject.Find("提示模块");
			tipPanel.SetActive(false);
			// qing is held for 0.2 seconds so every ZombieAgent sees it in Update and destroys
			// itself before the counters reset.
			qing = true;
			yield return new WaitForSeconds(0.2f);
			qing = false;

			RoundManager round = GetComponent<RoundManager>();

			round.ctsil = 0;
			round.tsil =0;
			round.max = false;
			round.HasStarted = false;
			// The countdown restarts from 24 seconds in each later round.
			round.CountdownSeconds = 24;
			round.SpawnStage= 0;
			round.SpawnPhase = 1;
			round.CountdownFinished = false;
			round.SpawnOffsetA=0;
			round.SpawnOffsetB=0;
			GameObject player = GameObject.FindGameObjectWithTag("Player");
			player.GetComponent<PlayerState>().IsAlive = true;
			player.GetComponent<PlayerState>().svip = false;
			player.GetComponent<PlayerState>().SpeedBoost = true;
			player.GetComponent<PlayerState>().HasCounted = false;
			player.GetComponent<PlayerState>().Mode = "";
             Minutes = 0;
			ElapsedSeconds = 0;
			CurrentRound=CurrentRound+1;
			RoundText.text= CurrentRound + " / " + TotalRounds;
			IsMatchRunning = true;
		}


	}
}

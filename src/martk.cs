/*
 * Counts a kill streak. Each kill flag plays a numbered animation, capped at k6, and a sound,
 * capped at the eighth, and restarts the 8-second window. kill1 counts a kill and fires the streak
 * trigger without restarting it.
 */
using UnityEngine;

public class martk : MonoBehaviour {
	public Animator killAnimator,streakAnimator;
	public int killCount;
	public bool kill,kill1;
	public int killSoundCount;
	public AudioSource[] killSounds;

	public int hour;//小时
	public float timeSpend;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		timeSpend += Time.deltaTime;
		hour = (int)timeSpend / 3600;
		ResetStreak ();
		if (kill1) {
			kill1 = false;
			killCount++;
			streakAnimator.SetTrigger ("s1");
		}
		if (kill) {
			kill = false;
			killCount++;
			if (killCount <= 6) {
				// For example, a third kill fires "k3" and plays killSounds[2].
				string triggerName = "k" + killCount;
				killAnimator.SetTrigger (triggerName);
			} else {
				killAnimator.SetTrigger ("k6");
			}
			if(killCount<=8){
				killSounds[killCount-1].Play();
			}else{
				killSounds [7].Play ();
			}
			timeSpend=0;
		}
	}
	private void ResetStreak(){
		// Eight seconds without a kill return the count to 0.
		if (timeSpend >= 8) {
			killCount = 0;
			timeSpend=0;
		}
	}

}

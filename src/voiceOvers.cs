using UnityEngine;

[System.Serializable]
public class voiceOvers : MonoBehaviour{
	public AudioClip vo_commencing;
	public AudioClip vo_danger;
	public AudioClip vo_gameover;
	public AudioClip vo_promoted;
	public AudioClip vo_retarget;

	public void playVO(string vo){
		if(!GameManager.opt_voiceover) return;
		switch (vo){
			case "commencing": audio.clip = vo_commencing; break;
			case "danger": audio.clip = vo_danger; break;
			case "gameover": audio.clip = vo_gameover; break;
			case "promoted": audio.clip = vo_promoted; break;
			case "retarget": audio.clip = vo_retarget; break;
			default: return;
		}
		audio.Play();
	}
}

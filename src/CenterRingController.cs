/*
 * Plays a sound effect by index through the global sound manager.
 */
using UnityEngine;

public class CenterRingController : MonoBehaviour {
	SoundManager SM;
	// Use this for initialization
	void Start () {
		SM = GlobalManager.Singleton.Sound;
	}	

	public void PlayUISE(int SENum){
		SM.PlaySE(SENum);
	}
}

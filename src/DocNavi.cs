/*
 * Plays this component's configured sound effect through the global sound manager.
 */
using UnityEngine;

public class DocNavi : MonoBehaviour {
	public int SENum;
	SoundManager SM;
	// Use this for initialization
	void Start () {
		SM = GlobalManager.Singleton.Sound;
	}	

	public void UseSE(){
		SM.PlaySE(SENum);
	}
}

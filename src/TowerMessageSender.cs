/*
 * Relays a shot to TowerController.TowerFired with its FireTarget, and plays sound effects at full
 * volume.
 */
using UnityEngine;

public class TowerMessageSender : MonoBehaviour {
	public TowerController TC;
	public int FireTarget;
	private SoundManager SM;
	void Start(){
		SM = GlobalManager.Singleton.Sound;
	}
	//Xց diJoT[̃bZ[WB impactsouìB
	public void FireDamage(){
		TC.TowerFired(FireTarget);
	}
	public void PlaySE(int UseSE){
		SM.PlaySE(UseSE,1);
	}
}

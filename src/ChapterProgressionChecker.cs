/*
 * Shows or hides its own GameObject once, at start, by comparing the chosen progression counter in
 * the global DataManager with validValue. The object stays active only when the counter reaches or
 * exceeds validValue.
 */
using UnityEngine;

public class ChapterProgressionChecker : MonoBehaviour {
	public enum ProgressType{
		All,
		Aggressor
	}
	public int validValue;
	public ProgressType Progress;
	private DataManager DM;
	// Use this for initialization
	void Start () {
		DM = GlobalManager.Singleton.Data;
		if(Progress == ProgressType.All){
			if(DM.AllProgression >= validValue){
				gameObject.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}
		}else if(Progress == ProgressType.Aggressor){
			if(DM.AggressorProgression >= validValue){
				gameObject.SetActive(true);
			}else{
				gameObject.SetActive(false);
			}
		}
	}
}

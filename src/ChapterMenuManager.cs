/*
 * Drives the chapter menu. Picking a stage or a cut scene fills the info panel and switches the
 * ScrambleButton animator from Stay to Standby, and CloseInfo switches it back. Start takes the
 * stage and save managers from GlobalManager.Singleton and hides the stage buttons beyond the
 * saved progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ChapterMenuManager : MonoBehaviour {
	public GameObject InfoBack;
	public Animator ScrambleButton;
	public GameObject[] StageButton;
	public GameObject[] EpilogueButton;
	public string[] CutSceneName;
	public bool UnlockStage;

	public Text[] InfoText;

	private StageManager StageM;
	private DataManager DM;

	// Use this for initialization
	void Start () {
		StageM = GlobalManager.Singleton.Stage;
		DM = GlobalManager.Singleton.Data;
		InfoBack.SetActive (false);
		SetLockStage ();
	}

	public void UpdateStageInfo (int StageNum) {
		InfoBack.SetActive (false);
		for (int i = 0;i < InfoText.Length;i++) {
			// InfoText must not be longer than this stage's StageInfo array. A null entry leaves
			// that slot showing its previous text.
			if (StageM.Stages [StageNum].StageInfo [i] != null) {
				InfoText [i].text = StageM.Stages [StageNum].StageInfo [i];
			}
		}
		InfoBack.SetActive (true);
		ScrambleButton.SetBool ("Stay", false);
		ScrambleButton.SetBool ("Standby",true);
	}

	public void UpdateCutSceneInfo (int CutNum) {

		InfoBack.SetActive (false);
		//空白を挿入
		for (int i = 0;i < InfoText.Length;i++) {
			InfoText [i].text = string.Empty;
		}
		// Only slots 0 and 1 get text, so at least two InfoText entries are needed.
		InfoText [0].text = CutSceneName [CutNum];
		InfoText [1].text = "なし";
		InfoBack.SetActive (true);
		ScrambleButton.SetBool ("Stay", false);
		ScrambleButton.SetBool ("Standby",true);
	}
	
	public void CloseInfo () {
		InfoBack.SetActive (false);
		ScrambleButton.SetBool ("Stay", true);
		ScrambleButton.SetBool ("Standby",false);
	}

	private void SetLockStage () {
		if (UnlockStage) {
			return;
		}
		
		for (int i = 0;i < StageButton.Length;i++) {
			// Button i stays visible while i is at most AllProgression. With AllProgression 2,
			// buttons 0 to 2 show and the rest are hidden. UnlockStage skips this and leaves every
			// button as it is.
			if (DM.AllProgression < i) {
				StageButton [i].SetActive (false);
			}
		}
	}
}

/*
 * Runs the in-battle pause menu. Pausing freezes time by setting Time.timeScale to 0, and resuming
 * restores it from the saved game speed. Menu buttons switch BGM, sound effects and a three-step
 * speed level, all stored in DataManager. Leaving to scene 0 needs the exit button pressed until
 * ExitCount reaches zero, and resuming resets that count. SetTexts refreshes the labels after each
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class PauseManager : MonoBehaviour {
	[HideInInspector] public bool Pausing;//WÆƂtOB
	public GameObject PauseSet;//WÃZbgB
	public Text[] PauseText = new Text[3];//Wot text B
	private DataManager DM;
	public GameObject PauseButton;  //|[YxB
	public GameObject OutBreakSet;  //xBigB
	private int SpeedLv;
	private bool GameEnd;
	private int ExitCount = 3;
	private SceneManager SceneM;
	private SoundManager SM;
	void Start () {
		DM = GlobalManager.Singleton.Data;
		SceneM = GlobalManager.Singleton.Scene;
		SM = GlobalManager.Singleton.Sound;
		Time.timeScale = DM.GameSpeed;
		PauseSet.SetActive(false);
		SetPauseUI();
	}
	public void TouchPause () {
		// Input is ignored while a scene change is running or once exit has been triggered.
		if(SceneM.Changing || GameEnd) return;
		OutBreakSet.SetActive(false);
		SM.PlaySE(23,1);
		if(Pausing){
			PauseButton.transform.localScale = new Vector2(1,1);
			PauseSet.SetActive(false);
			Time.timeScale = DM.GameSpeed;
			ExitCount = 3;
			PauseText[3].text = ExitCount + "回押セ";
			Pausing = false;
			// Settings changed in the menu are saved when play resumes.
			DM.DataSave();
		}else{
			PauseButton.transform.localScale = new Vector2(1.5f,1.5f);
			PauseSet.SetActive(true);
			Time.timeScale = 0;
			Pausing = true;
		}
	}
	//ĂǂitOj
	public void TouchUI (int ButtonNum) {
		SM.PlaySE(23,1);
		if(ButtonNum == 0){
			if(DM.UseBGM){
				DM.UseBGM = false;
				SM.StopBGM();
				SetTexts();
			}else{
				DM.UseBGM = true;
				SM.PlayBGM();
				SetTexts();
			}
		}
		if(ButtonNum == 1){
			if(DM.UseSE){
				DM.UseSE = false;
				SetTexts();
			}else{
				DM.UseSE = true;
				SetTexts();
			}
		}
		// Speed levels wrap around: lowering from 0 goes to 2, and raising from 2 goes back to 0.
		if(ButtonNum == 2){
			SpeedLv--;
			if(SpeedLv < 0) SpeedLv = 2;
			ChangeSpeed(SpeedLv);
		}
		if(ButtonNum == 3){
			SpeedLv++;
			if(SpeedLv > 2) SpeedLv = 0;
			ChangeSpeed(SpeedLv);
		}
		if(ButtonNum == 4){
			// Starting from 3, the third press brings the count to 0 and changes scene; GameEnd
			// stops later presses from starting the change again.
			if(ExitCount > 0){
				ExitCount--;
			}
			PauseText[3].text = ExitCount + "回押セ";
			if(ExitCount == 0 && !GameEnd){
				SceneM.ChangeScene(0);
				GameEnd = true;
			}
		}
	}
	//X[hς
	void ChangeSpeed(int Lv){
		// Only the stored speed changes here; while the menu is open time stays frozen, and the
		// new speed takes effect when TouchPause restores Time.timeScale.
		if(Lv == 0){
			DM.GameSpeed = 1;
		}
		if(Lv == 1){
			DM.GameSpeed = 1.5f;
		}
		if(Lv == 2){
			DM.GameSpeed = 2;
		}
		SetTexts();
	}
	//eF
	void SetTexts(){
		if(DM.UseBGM){
			PauseText[0].text = "ON";
			PauseText[0].color = new Color(1,1,1);
		}else{
			PauseText[0].text = "OFF";
			PauseText[0].color = new Color(0.5f,0.5f,0.5f);
		}
		if(DM.UseSE){
			PauseText[1].text = "ON";
			PauseText[1].color = new Color(1,1,1);
		}else{
			PauseText[1].text = "OFF";
			PauseText[1].color = new Color(0.5f,0.5f,0.5f);
		}
		if(SpeedLv == 0){
			PauseText[2].text = "通常";
			PauseText[2].color = new Color(1,1,1);
		}else if(SpeedLv == 1){
			PauseText[2].text = DM.GameSpeed + "倍";
			PauseText[2].color = new Color(1,0.5f,0);
		}else{
			PauseText[2].text = DM.GameSpeed + "倍";
			PauseText[2].color = new Color(1,0,0);
		}
	}
	void SetPauseUI(){
			// Maps the saved speed back to a level; any value other than 1 or 1.5 is treated as
			// level 2.
			if(DM.GameSpeed == 1){
				SpeedLv = 0;
			}else if(DM.GameSpeed == 1.5f){
				SpeedLv = 1;
			}else{
				SpeedLv = 2;
			}
			SetTexts();
		}
}

/*
 * Runs the options screen: toggles BGM and SE, cycles game speed through 1.0, 1.5 and 2.0, and
 * shows tips pages. Every button goes through TouchUI, which changes DataManager's fields,
 * refreshes the three SettingText labels and then saves with DataSave. SpeedLv is the index the
 * speed buttons move. SetUpUI aligns it with DM.GameSpeed at Start, and ChangeSpeed keeps the two
 * matched afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionMenuManager : MonoBehaviour {

	public Text[] SettingText = new Text[3];
	public GameObject[] TipButtons;
	public GameObject TipsHelp;
	public GameObject[] TipsTexts;
	public Animator OptionAnim;
	private DataManager DM;
	private SoundManager SM;

	private int SpeedLv;

	// Use this for initialization
	void Start () {
		DM = GlobalManager.Singleton.Data;
		SM = GlobalManager.Singleton.Sound;
		SetUpUI ();
		SetTexts ();
	}

	private void SetUpUI () {
		// These are exact float matches, so any other stored speed leaves SpeedLv at 0.
		if (DM.GameSpeed == 1.0f) {
			SpeedLv = 0;
		} else if (DM.GameSpeed == 1.5f) {
			SpeedLv = 1;
		} else if (DM.GameSpeed == 2.0f) {
			SpeedLv = 2;
		}
	}

	public void TouchUI (int ButtonNum) {
		if (ButtonNum == 0) {
			SM.PlaySE (23, 1.0f);
			
			if (DM.UseBGM) {
				DM.UseBGM = false;
				SM.StopBGM ();
				SetTexts ();
			} else {
				DM.UseBGM = true;
				SM.PlayBGM ();
				SetTexts ();
			}
		}

		if (ButtonNum == 1) {
			// The click plays before UseSE flips, so it sounds when turning SE off but not when
			// turning it on.
			SM.PlaySE (23, 1.0f);
			
			if (DM.UseSE) {
				DM.UseSE = false;
				SetTexts ();
			} else {
				DM.UseSE = true;
				SetTexts ();
			}
		}

		//スピード設定変更
		if (ButtonNum == 2) {
			SM.PlaySE (23, 1.0f);
			// Down wraps 0 to 2 and up wraps 2 to 0, so from 1.0 a single down press gives 2.0.
			SpeedLv--;
			if (SpeedLv < 0) {
				SpeedLv = 2;
			}
			ChangeSpeed (SpeedLv);
		}

		if (ButtonNum == 3) {
			SM.PlaySE (23, 1.0f);
			SpeedLv++;
			if (SpeedLv > 2) {
				SpeedLv = 0;
			}
			ChangeSpeed (SpeedLv);
		}

		//保存
		DM.DataSave();

		// The DataSave above runs for every ButtonNum, including 4 and values no branch handles.
		if (ButtonNum == 4) {
			SM.PlaySE (26, 1.0f);
			OptionAnim.SetTrigger ("Tips");
			for (int i = 0;i < TipButtons.Length;i++) {
				TipButtons [i].SetActive (true);
			}
		}

	}

	private void ChangeSpeed (int Lv) {
		if (Lv == 0) {
			DM.GameSpeed = 1.0f;
		}
		if (Lv == 1) {
			DM.GameSpeed = 1.5f;
		}
		if (Lv == 2) {
			DM.GameSpeed = 2.0f;
		}

		//スピードを反映した後に更新
		SetTexts ();
	}

	//設定の文字情報更新
	private void SetTexts () {

		//BGM設定反映
		if (DM.UseBGM) {
			SettingText [0].text = "ON";
			SettingText [0].color = new Color (1.0f, 1.0f, 1.0f);
		} else {
			SettingText [0].text = "OFF";
			SettingText [0].color = new Color (0.5f, 0.5f, 0.5f);
		}

		//SE設定反映
		if (DM.UseSE) {
			SettingText [1].text = "ON";
			SettingText [1].color = new Color (1.0f, 1.0f, 1.0f);
		} else {
			SettingText [1].text = "OFF";
			SettingText [1].color = new Color (0.5f, 0.5f, 0.5f);
		}

		//速度反映
		if (SpeedLv == 0) {
			SettingText [2].text = "通常";
			SettingText [2].color = new Color (1.0f, 1.0f, 1.0f);
		} else if (SpeedLv == 1) {
			// Shows text such as 1.5倍. Level 1 is drawn orange and level 2 red.
			SettingText [2].text = DM.GameSpeed + "倍";
			SettingText [2].color = new Color (1.0f, 0.5f, 0.0f);
		} else {
			SettingText [2].text = DM.GameSpeed + "倍";
			SettingText [2].color = new Color (1.0f, 0.0f, 0.0f);
		}
	}

	public void SetTipsUI (int TipsNum) {
		SM.PlaySE (23, 1.0f);
		//値を親に戻す
		if (TipsNum == -1 && !TipButtons [0].activeSelf) {
			TipsHelp.SetActive (false);	
			for (int i = 0;i < TipButtons.Length;i++) {
				TipButtons [i].SetActive (true);
			}
			return;
		}

		//ボタンが親に戻っていないならば実行
		if (TipsNum == -1 && TipButtons [0].activeSelf) {
			OptionAnim.SetTrigger ("Tips");
			return;
		}
		
		// TipsTexts needs at least as many entries as TipButtons.
		for (int i = 0;i < TipButtons.Length;i++) {
			TipButtons[i].SetActive(false);
			TipsTexts[i].SetActive(false);
		}
		TipsTexts [TipsNum].SetActive (true);
		
		TipsHelp.SetActive (true);
	}

	public void ResetOptionMenu () {
		SM.PlaySE (25, 1.0f);
		TipsHelp.SetActive (false);
	}
}

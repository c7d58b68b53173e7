/*
 * Shows a one-time debug readout of the saved data: the GetOpeList length, each team's five slots,
 * AllProgression and the application version. Update adds up frame time. Once more than one second
 * has passed, it takes DataManager from GlobalManager.Singleton and fills the texts. The Showed
 * flag then stops any refresh, so later changes to the data do not appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfoSet : MonoBehaviour {

			/* DEBUG INFO */
	public Text GetOpeLengh;
	public Text Team0;
	public Text Team1;
	public Text Team2;
	public Text Team3;
	public Text Team4;
	public Text Progress;
	public Text Version;
	private DataManager DM;

	private float StartTimer;
	private bool Showed;
	private int[] TeamInfo0 = new int[5];
	private int[] TeamInfo1 = new int[5];
	private int[] TeamInfo2 = new int[5];
	private int[] TeamInfo3 = new int[5];
	private int[] TeamInfo4 = new int[5];
			/* (END) */

	// Update is called once per frame
	void Update () {
		ShowWait ();
	}

	private void ShowWait () {
		//たち上げ時だけUIを表示する
		if (!Showed) {
			StartTimer += Time.deltaTime;
			if (StartTimer > 1.0f) {
				DM = GlobalManager.Singleton.Data;
				ShowDebug ();
				Showed = true;
			}
		}
	}

	private void ShowDebug () {
		GetOpeLengh.text = "GetOpeLengh:" + DM.GetOpeList.Length.ToString ();
		// Copies five entries per team, so each DataManager team array needs at least five.
		for(int i = 0;TeamInfo0.Length > i;i++) {
			TeamInfo0[i] = DM.Team0[i];
			TeamInfo1[i] = DM.Team1[i];
			TeamInfo2[i] = DM.Team2[i];
			TeamInfo3[i] = DM.Team3[i];
			TeamInfo4[i] = DM.Team4[i];
		}
		// Produces text such as Team0:3/0/7/1/2.
		Team0.text = "Team0:" + TeamInfo0[0] + "/" + TeamInfo0[1] + "/" + TeamInfo0[2] + "/" + TeamInfo0[3] + "/" + TeamInfo0[4];
		Team1.text = "Team1:" + TeamInfo1[0] + "/" + TeamInfo1[1] + "/" + TeamInfo1[2] + "/" + TeamInfo1[3] + "/" + TeamInfo1[4];
		Team2.text = "Team2:" + TeamInfo2[0] + "/" + TeamInfo2[1] + "/" + TeamInfo2[2] + "/" + TeamInfo2[3] + "/" + TeamInfo2[4];
		Team3.text = "Team3:" + TeamInfo3[0] + "/" + TeamInfo3[1] + "/" + TeamInfo3[2] + "/" + TeamInfo3[3] + "/" + TeamInfo3[4];
		Team4.text = "Team4:" + TeamInfo4[0] + "/" + TeamInfo4[1] + "/" + TeamInfo4[2] + "/" + TeamInfo4[3] + "/" + TeamInfo4[4];

		Progress.text = "Progress: " + DM.AllProgression;
		Version.text = Application.version.ToString ();
	}
}

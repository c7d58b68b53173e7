/*
 * Plays a Unity Ads video on request and passes the outcome to a MainMenuManager on the same
 * object. Only a finished view calls CompleteAds, while every handled result then calls
 * ExitRecruitProcess.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ShowAds : MonoBehaviour {

	public string zoneId;
	private MainMenuManager MMM;

	// Use this for initialization
	void Start () {
		MMM=GetComponent<MainMenuManager>();
	}

	public void ShowReward () {

		// An empty zone id is passed to Advertisement.Show as null rather than as an empty string.
		if (string.IsNullOrEmpty (zoneId))
			zoneId = null;

		var options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show (zoneId, options);

	}
		
	private void HandleShowResult (ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			MMM.CompleteAds ();
			MMM.ExitRecruitProcess();
			break;
		case ShowResult.Skipped:
			MMM.ExitRecruitProcess();
			break;
		case ShowResult.Failed:
			MMM.ExitRecruitProcess();
			break;
		}
	}
}

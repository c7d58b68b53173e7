using UnityEngine;

/// <summary>
/// These private methods are called by name from animation events. SetRandomize must fire before
/// ShowOperator so that GetOpeNum is set.
/// </summary>
public class RedPaperSender : MonoBehaviour {

	public RecRuitManager RRM;
	private SoundManager SM;

	// Use this for initialization
	void Start () {
		SM = GlobalManager.Singleton.Sound;
	}

	//メッセージ送信

	//乱数を作る
	private void SetRandomize () {
		RRM.RandomizeObtain ();
	}

	//立ち絵の表示
	private void ShowOperator () {
		RRM.ShowOpeImage ();
	}

	//SE
	private void UseSE (int SENum) {
		SM.PlaySE (SENum, 1.0f);
	}
}

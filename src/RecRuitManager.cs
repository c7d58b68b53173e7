/*
 * Runs an operator recruit draw. RandomizeObtain picks a rarity band by the PrizeParcentage
 * weights, then a random operator number from that band's Rare array, and shows its name.
 * ShowOpeImage must come after it because it reads GetOpeNum. It shows that operator's image,
 * writes a subtitle, raises the stored count in DataManager.GetOpeList and saves. Operator numbers
 * index OperatorImage, OpeList and GetOpeList alike, so all three must line up.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecRuitManager : MonoBehaviour {

	public GameObject[] OperatorImage;
	public Text OpeNameText;
	public Text OpeNameTextShadow;
	public Text Subtitle;

	public int[] PrizeParcentage = new int[5];

	public int[] Rare1;
	public int[] Rare2;
	public int[] Rare3;
	public int[] Rare4;

	public GameObject ExitRecButton;

	private OperatorManager OM;
	private DataManager DM;
	private SoundManager SM;
	private MainMenuManager MMM;

	private int GetOpeNum;

	// Use this for initialization
	void Start () {
		OM = GlobalManager.Singleton.Ope;
		DM = GlobalManager.Singleton.Data;
		SM = GlobalManager.Singleton.Sound;
		MMM = GetComponent<MainMenuManager> ();
	}
	
	/// <summary>
	/// Draws 0 to sum-1 across the bands. With weights 40,30,20,10,0: 0-39 gives Rare1, 40-69
	/// Rare2, 70-89 Rare3, 90-99 Rare4. A draw at or above Rare4Max changes nothing, and GetOpeNum
	/// keeps its previous value.
	/// </summary>
	public void RandomizeObtain () {
		int AllParcentage = 0;

		//合計を計算
		for (int i = 0;i < PrizeParcentage.Length;i++) {
			AllParcentage += PrizeParcentage [i];
		}

		int rarity = Random.Range (0, AllParcentage);
		int Rare2Max = PrizeParcentage [0] + PrizeParcentage [1];
		int Rare3Max = PrizeParcentage [0] + PrizeParcentage [1] + PrizeParcentage [2];
		int Rare4Max = PrizeParcentage [0] + PrizeParcentage [1] + PrizeParcentage [2] + PrizeParcentage [3];

		//ランダム結果で条件分岐
		if (0 <= rarity && rarity < PrizeParcentage [0]) {

			// The same local is reused as the index into the band's array, so each Rare array must
			// be non-empty whenever its band can be drawn.
			rarity = Random.Range (0, Rare1.Length);
			OpeNameText.text = OM.OpeList [Rare1 [rarity]].OpeName;
			OpeNameTextShadow.text = OM.OpeList [Rare1 [rarity]].OpeName;

			//オペレーター番号を確保しておく
			GetOpeNum = Rare1 [rarity];
		} else if (rarity >= PrizeParcentage [0] && rarity < Rare2Max) {
			rarity = Random.Range (0, Rare2.Length);
			OpeNameText.text = OM.OpeList [Rare2 [rarity]].OpeName;
			OpeNameTextShadow.text = OM.OpeList [Rare2 [rarity]].OpeName;

			//オペレーター番号を確保しておく
			GetOpeNum = Rare2[rarity];
		} else if (rarity >= Rare2Max && rarity < Rare3Max) {
			rarity = Random.Range (0, Rare3.Length);
			OpeNameText.text = OM.OpeList [Rare3 [rarity]].OpeName;
			OpeNameTextShadow.text = OM.OpeList [Rare3 [rarity]].OpeName;

			//オペレーター番号を確保しておく
			GetOpeNum = Rare3[rarity];
		} else if (rarity >= Rare3Max && rarity < Rare4Max) {
			rarity = Random.Range (0, Rare4.Length);
			OpeNameText.text = OM.OpeList [Rare4 [rarity]].OpeName;
			OpeNameTextShadow.text = OM.OpeList [Rare4 [rarity]].OpeName;

			//オペレーター番号を確保しておく
			GetOpeNum = Rare4[rarity];
		}
		//終了
	}

	private void GetOperator (int OpeNum) {
		// Counts stop at 100: at 99, one more draw gives 100, and later draws leave it there.
		if (DM.GetOpeList [OpeNum] < 100) {

			//Lv+1
			DM.GetOpeList [OpeNum] ++;

		}
	}

	public void ShowOpeImage () {
		OperatorImage [GetOpeNum].SetActive (true);
		
		//Textの表示更新
		if (DM.GetOpeList [GetOpeNum] == 0) {
			Subtitle.text = OM.OpeList[GetOpeNum].JPName + "が仲間になった！";
		}else if(DM.GetOpeList [GetOpeNum] > 0 && DM.GetOpeList [GetOpeNum] < 100){
			Subtitle.text = OM.OpeList[GetOpeNum].JPName + "に能力ボーナス！";
		}else if(DM.GetOpeList [GetOpeNum] >= 100){
			Subtitle.text = OM.OpeList[GetOpeNum].JPName + "の能力ボーナスは最大です。";
		}

		//オペレーターの追加処理
		GetOperator (GetOpeNum);

		//データを保存
		DM.DataSave ();

		SM.PlaySE (57, 1.0f);

		ExitRecButton.SetActive (true);
	}

	public void ResetImage () {

		//立ち絵を全部非表示に
		for (int i = 0; i < OperatorImage.Length; i++) {
			// Clears every image, so the next ShowOpeImage leaves only one visible.
			OperatorImage [i].SetActive (false);
		}
	}
}

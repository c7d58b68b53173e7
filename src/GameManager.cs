/*
 * Holds selections shared across scenes and builds the per-level EXP tables once, in Awake.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	public int SelectStage = -1;
	public int SelectChapter;
	public int SelectEventScene;
	public int SelectAggressorTab;
	public int[] EXP_Table = new int[99];
	public int TargetScene;
	public bool Victory;
	
	private float EXP_LvRate = 1.1f;//Expレベル上下によるEXP差
	private int LeveledEXP = 10;
	private int TotalLeveled;
	public int[] EXP_Total = new int[99];

	void Awake () {
		CulcEXP ();
	}

	//レベルごとのEXPを計算する
	private void CulcEXP () {
		
		//EXP値をレベルごとに決定する
		for (int i = 0; i < EXP_Table.Length; i++) {
			// Each step adds (i+1)*1.1 and truncates: 10 to 11, 11 to 13, 13 to 16, so EXP_Total
			// starts 11, 24, 40. The running values live in fields, so this must run only once.
			LeveledEXP = (int)(LeveledEXP + (i + 1) * EXP_LvRate);
			EXP_Table [i] = LeveledEXP;
			
			//次のレベルまでの累計EXP
			TotalLeveled += LeveledEXP;
			EXP_Total [i] = TotalLeveled;
		}
	
	}//関数宣言終了
}

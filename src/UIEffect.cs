/*
 * Keeps pooled copies of UI effect prefabs and of a resource-gain text, so they are shown by
 * reactivating rather than instantiating. Awake builds both pools under ParentTarget. PlayEffect
 * cycles through the copies of one effect, moving and restarting the next one and playing its
 * sound, while GetResource cycles through fifty text objects showing "+N" at GetRP_Point.
 */
using UnityEngine;

using UnityEngine.UI;

public class UIEffect : MonoBehaviour {

	public GameObject[]   EffectObj;

	public int[] EffSE;

	public GameObject GetRPText;
	private GameObject[] LText = new GameObject[50];

	public GameObject[][] Effects;

	public int[] EffectNum;
	
	public Transform ParentTarget;
	
	public Transform GetRP_Point;

	private int[] EffCount;

	public Text[] LText_text;

	private int UseLText = 0;

	public SoundManager SM;

	void Awake () {
	
		MakeEffects ();
		SM = GlobalManager.Singleton.Sound;

		CreateGetResourceNum ();

	}

	// Use this for initialization
	void Start () {
	
	}
	

	void MakeEffects () {

		Effects = new GameObject[EffectObj.Length][];
		EffCount = new int[EffectObj.Length];

		for(int i=0; i<EffectObj.Length; i++) {
		
			// EffectNum[i] sets how many copies of EffectObj[i] exist, so EffectNum needs at least
			// as many entries as EffectObj.
			Effects[i] = new GameObject[EffectNum[i]];
		}

		for(int Eff=0; Eff<EffectObj.Length; Eff++) {

			for(int EffNum=0; EffNum<EffectNum[Eff]; EffNum++) {
			
				Effects[Eff][EffNum] = Instantiate (EffectObj[Eff]);
				Effects[Eff][EffNum].transform.parent = ParentTarget;
				Effects[Eff][EffNum].transform.localScale = new Vector2(1, 1);
				Effects[Eff][EffNum].transform.position = new Vector2(0, 0);
				
				Effects[Eff][EffNum].name = EffectObj[Eff].name + EffNum;

				Effects[Eff][EffNum].SetActive(false);
			}
		
		}
	
	}



	public void PlayEffect (int PlayNum, float PosX, float PosY) {
	
		// Deactivating before moving restarts the slot even if that copy is still playing.
		Effects[PlayNum][EffCount[PlayNum]].SetActive (false);
		Effects[PlayNum][EffCount[PlayNum]].transform.position = new Vector2 (PosX, PosY);
		Effects[PlayNum][EffCount[PlayNum]].SetActive (true);

		SetEffSE (PlayNum);

		EffCount[PlayNum]++;

		// With EffectNum 3 the slots used are 0, 1, 2, 0 and so on.
		if(EffCount[PlayNum] >= EffectNum[PlayNum]) {
		
			EffCount[PlayNum] = 0;
		
		}


	}



	
	void CreateGetResourceNum () {

		LText_text = new Text[LText.Length];

		for(int i=0; i<LText.Length; i++) {
		
			LText[i] = Instantiate (GetRPText);
			LText[i].SetActive (false);
		
			LText[i].name = "GetRPNum" + i;
			LText[i].transform.parent = ParentTarget;
			LText[i].transform.localScale = new Vector2(1, 1);


			LText_text[i] = LText[i].GetComponentInChildren <Text>();
		}

	}



	public void GetResource (int RPNum) {
	
		// The index advances before use, so the first call shows slot 1, and slot 0 is reached
		// only after slot 49 wraps.
		if(UseLText >= LText.Length-1) {
		
			UseLText = 0;

		}else if(UseLText < LText.Length-1) {
		
			UseLText++;

		}

		// Gains above 1 are shown at 1.3 times the size.
		if(RPNum > 1) {
		
			LText[UseLText].transform.localScale = new Vector2(1.3f, 1.3f);

		}else{

			LText[UseLText].transform.localScale = new Vector2(1, 1);
		}

		LText_text[UseLText].text = "+" + RPNum.ToString ();

		LText[UseLText].transform.position = new Vector2 (GetRP_Point.position.x, GetRP_Point.position.y);
		LText[UseLText].SetActive (true);

	}


	void SetEffSE (int PlayEff) {
	
		// A negative EffSE entry means the effect plays without sound.
		if(EffSE[PlayEff] < 0) {
		
			return;
		}

		SM.PlaySE (EffSE[PlayEff], 1);

	}


}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets up the battle field: one instance per squad slot and per wave entry, plus fixed pools of
/// hit effects and damage numbers, all made inactive at start and reused instead of destroyed.
/// </summary>
public class FieldObjManager : MonoBehaviour {
	public bool UseDebug;                                                  // uSȂƗp
	public int VirtualStageNum;                                            // uSƂ̈Փ\ÇXe[WԍB
	public bool UseFixLevel;											   // contł邩
	public int FixedLevel = 1;											   // Œ背xB
	public GameObject[] UnitList;                                          // fÌOӖԍ
	[HideInInspector]public GameObject[] UnitChara = new GameObject[5];    // qI uj bglX
	[HideInInspector]public UnitController[] UC = new UnitController[5];   // qI uj bÌUController ăXNvg
	public Transform FieldCanvas;                                          // paptB
	public Transform NumberCanvas;                                         // _[Wmt bOlB
	[HideInInspector]public GameObject[] EnemyChara; 			           // Gj bglX B
	public GameObject[] FieldEffect;										//Gtfto[`bBMŌÈ̂ŃIbgŐݒ߂댭B
	public GameObject[][] fEffects; 										// mċN fto[`l B2ŏoB
	public int[] EffArrayNum; 												// ݎ ǈĬ mÉ ԍ B
	private int EffArrayCount = 25;											// fto[`ō쐬邩B
	public Transform OwnSpawn;                                             // ^[̐^ɏoL_Mq
	public Transform BreakawayPoint;									   // Mꐶ u[ƂՏW̍W
	public Transform EmSpawn;                                              // jl_MqoCg
	public Transform EffectLine;											// fto[`AÉƂ͂Ă邽߂̃np
	public GameObject DamageNumText;                                       // _[WmFs, 
	private GameObject[] DtextChild;                                       // _[Wmt bjbgBp邽ߌŎ̂͂ĂȂB
	private GameObject[] DText = new GameObject[75];                       // _[Wmt bOlv
	private int DTextNum;                                                  // _[WmFt z
	private UnityEngine.UI.Text[] dText;                                   // _[Wmespt bOl
	private DamageNumEmitter[] DNE;                                        // _[Wm\ěeXgȔԍ
	public float EmSpawnInterval = 5;                                      // Gpbvl @
	public float EmSpawnTimer;                                             // Gp mC}[
	private int EmSpawnNum;                                                // Egp bvԍ
	private OperatorChecker OC;                                            // pӖԍԂg
	private OperatorManager OM;
	private BattleManager BM;											   // BMĂǌĂԂg
	private PositionChecker PC;                                            // OԍԂg
	private GameManager GM;                                                // Q[̏
	private PauseManager PM;                                               // |[Yg
	private SoundManager SM;
	private UIEffect UIE;                                                  // UUI
	public StageManager StageM;                                            // Wp OB
	private StageEnemyList SEL;                                            // Ă݃GjB
	/// <summary>
	/// Order matters: SetDebug may change GM.SelectStage, and CreateUnit reads the stage data and
	/// OC.Operators, so both must be settled before the units are built.
	/// </summary>
	void Start(){
		BM = GetComponent<BattleManager>();
		OC = GetComponent<OperatorChecker>();
		PC = GetComponent<PositionChecker>();
		PM = GetComponent<PauseManager>();
		UIE = GetComponent<UIEffect>();
		GM = GlobalManager.Singleton.Game;									// Q[}l[W[
		StageM = GlobalManager.Singleton.Stage;                     		// }l[W[g
		SM = GlobalManager.Singleton.Sound;
		OM = GlobalManager.Singleton.Ope;
		SEL = GetComponent<StageEnemyList>();
		SetDebug();															//Te_obOݒ
		BM.SetNums();
		CreateUnit();                                                       // ^[qIUj쐬
		CreateEffect();														// fto[`N쐬
		CreateDamageNum();                                                  // _[Wm\ 쐬
	}
	void Update(){
		if(PM.Pausing) return;                                              // |[Yget ~ 
		EnemySpawnCheck();                                                  // GjfbNs
	}
	void CreateUnit(){
		PC.UnitsTrans = new Transform[UnitChara.Length];                    // qȐ PC.܂qIUjTransform z
		PC.UnitsPos = new float[UnitChara.Length];                          // qȐ ԍ mWbNs X쐬
		// Loops over OC.Activate, which is sized 5, while UnitChara, UC and PC arrays use
		// UnitChara.Length; the two lengths must stay equal or indexing runs past an array.
		for(int i = 0;i < OC.Activate.Length;i++){ 							// ^[OḰہUjƂÃ`FbNs
		// OṔM, pɂẂtB[h
		// `bv ̎g ȔԍNbNĂ at[`bv ݒ肵ĂԍGbg AhVmFɂȂĂB
			UnitChara[i] = Instantiate(UnitList[OC.Operators[i].UnitImage]);//Oɐݒ肵UjGet邽߂ɁAԍTĂB
			UnitChara[i].name = "Unit" + i; 								// glXɓ閼̂`w
			UnitChara[i].SetActive(false); 									// ضAN eBu ȂĂuB
			UnitChara[i].transform.parent = FieldCanvas; 					// FieldCanvasglÔz
			UnitChara[i].transform.position = OwnSpawn.transform.position; 	// WM FieldCanvasʒu  _Ɉړ
			// Reparenting keeps world scale, so the local scale is reset to 1 after the object is
			// placed under FieldCanvas.
			UnitChara[i].transform.localScale = new Vector2(1,1); 			// g傳h FieldCanvas ̉ɂ邽߁Ag什ȂĂԂB
			// فAXN^Get eŗAqIUjT
			UC[i] = UnitChara[i].GetComponent<UnitController>();            // pӂɖK˂́
			UC[i].FOM = GetComponent<FieldObjManager>();                    // FieldObjManager.cs (̃X NgɎ
			UC[i].PC = PC;                                                  // UC ɂẮAC邽Ƃ
			UC[i].UIE = UIE;                                                // {uv MANũC[W ĂȂ቟B
			UC[i].OC = OC;                                                  // OṔM, pɂẂtOĂB
			UC[i].SM = SM;                                                  // UC ʒuɍƂA܂ДSĂؕĉB
			UC[i].DocM = GetComponent<DoctrineManager>();
			PC.UnitsTrans[i] = UnitChara[i].transform;                      // PC.UnitsTrans bGvԍ UnitChara gTransform
			// Eւ̑ŝUI̗L
			for(int j = 0;j < 3;j++){                                       // ^[`F 4`#88p@Hj
				UC[i].FirePower[j] = OC.Operators[i].FirePower[j];          // UControllerwޑΏΏۂɂēloɕς悤ɂ悤ɂĂ݂B
			}                                                               // ̂@  UC.FirePower捞ނ
			UC[i].UnitHP = OC.Operators[i].HP;                              // ނ ݒ colsd` ͊ȒP‚l
			UC[i].DefaultHP = OC.Operators[i].HP;                           // UnitController ̃{UݒlȂlߔB
			// ԏ
			if(OC.Operators[i].UseBDContactEff){
				UC[i].UseBDEff = true;                                      // UnitController Á̌(œGGBDGtFNg
			}
			BM.UC[i] = UnitChara[i].GetComponent<UnitController>();         // BM ʒu  UChara glXB ǌ܂ނqIUjBUnitController
			BM.UC[i].UnitNum = i;                                           // eʒu ԍːl UnitController AǂӖ[I
			BM.UC[i].BM = GetComponent<BattleManager>();                    // خ BattleManager Nball
		}
		// GjpĂ
			
		// uvgp
		EnemyChara = new GameObject[StageM.Stages[GM.SelectStage].EnemyOrder.Length];
		BM.EC = new EnemyController[EnemyChara.Length];                     // qȐ̂sIGjRg[ 쐬
		PC.EnemysPos = new float[EnemyChara.Length];                        // qȐ ԍ mWbNs X쐬
		PC.EnemysTrans = new Transform[EnemyChara.Length];                  // qȐ PC.܂qIUjTransform z
		for(int i = 0;i < StageM.Stages[BM.StageNum].EnemyOrder.Length;i++){
		// ǉɒǉGjvpĂB
			EnemyChara[i] = Instantiate(SEL.EnemyUnit[StageM.Stages[GM.SelectStage].EnemyOrder[i]]);
			EnemyChara[i].name = "Enemy" + i; 								// glXɓ閼̂`w
			EnemyChara[i].transform.parent = FieldCanvas; 					// FieldCanvasglÔz
			EnemyChara[i].transform.position = EmSpawn.transform.position; 	// WM FieldCanvasʒu EnemySpawn .transform ͎RMǗ
			EnemyChara[i].transform.localScale = new Vector2(1,1); 			// g傳h FieldCanvas ̉ɂ邽߁Ag什ȂĂԂB
			EnemyChara[i].SetActive(false); 								// ضAN eBu ȂĂuB
			// فAXN^Get eŗaGєԍ
			BM.EC[i] = EnemyChara[i].GetComponent<EnemyController>();       // BM sIGjRg[Ăԍ EnemyChara glXB EnemyController
			BM.EC[i].FOM = GetComponent<FieldObjManager>(); 				// FieldObjManager.cs (̃X NgɎ
			BM.EC[i].EnemyNumber = i; 				        				// GjP[gꂽ gꂽj nj邩ݒ
			// DefaultHP is taken from the prefab's HP so each respawn can restore full HP.
			BM.EC[i].DefaultHP = BM.EC[i].HP;                               // EnemyController ̃{UݒlȂlߔB（
			BM.EC[i].PC = PC; 												// EnemyController ML ܂ Ē
			BM.EC[i].SM = SM;
			BM.EC[i].DocM = GetComponent<DoctrineManager>();
			PC.EnemysTrans[i] = EnemyChara[i].transform; 					// PC{ Enemy Transform ݒ
			EnemyChara[i].GetComponent<EnemyController>().BM = GetComponent<BattleManager>(); 
			// EnemyController  BattleManager AKv ̂݋qƂ
		}
	}
	/// <summary>
	/// Builds EffArrayCount (25) inactive copies of every FieldEffect prefab, indexed
	/// fEffects[prefab][slot].
	/// </summary>
	void CreateEffect(){
		//aFO
		fEffects = new GameObject[FieldEffect.Length][];
		//݂͈pB
		EffArrayNum = new int[FieldEffect.Length];
		for(int i = 0;i < FieldEffect.Length;i++){
			fEffects[i] = new GameObject[EffArrayCount];
			for(int k = 0;k < fEffects[i].Length;k++){//fto[`[v
				//ؐ\łȂȂ̂ŁANebvKv B
				fEffects[i][k] = Instantiate(FieldEffect[i]);
				fEffects[i][k].SetActive(false);
				fEffects[i][k].name = "Effect" + i + "-" + k;
				fEffects[i][k].transform.parent = EffectLine;
				fEffects[i][k].transform.position = new Vector2(0,0);
				fEffects[i][k].transform.localScale = new Vector2(1,1);
			}
		}
	}
	/// <summary>
	/// Ring buffer per effect type: the index advances before use, so slot 0 is first used only
	/// after wrapping; with 25 slots the order is 1..24, 0, 1, and so on. With more than 25 active
	/// effects of one type, the oldest is moved and replayed.
	/// </summary>
	public void PlayEffect(int EffNum,float EffPosX,float EffPosY){
		// ŇÉԂȂ̂ňꏏ炵ȂɁB
		if(EffArrayNum[EffNum] >= EffArrayCount - 1){
			EffArrayNum[EffNum] = 0;
		}else if(EffArrayNum[EffNum] < EffArrayCount - 1){
			EffArrayNum[EffNum]++;
		}
		//ݎ_[Wm gpԍ ʒu 悵Ȃ
		fEffects[EffNum][EffArrayNum[EffNum]].transform.position = new Vector2(EffPosX,EffPosY);
		//_[Wm gp
		fEffects[EffNum][EffArrayNum[EffNum]].SetActive(true);
	}
	void CreateDamageNum(){
		//aݒ
		dText = new UnityEngine.UI.Text[DText.Length];
		DtextChild = new GameObject[DText.Length];
		DNE = new DamageNumEmitter[DText.Length];
		for(int i = 0;i < DText.Length;i++){//Wm[v
			DText[i] = Instantiate(DamageNumText);
			DText[i].SetActive(false);
			DText[i].name = "DamageNum" + i;
			DText[i].transform.parent = NumberCanvas;
			DtextChild[i] = DText[i].transform.FindChild("DamageNum").gameObject;
			dText[i] = DtextChild[i].GetComponent<UnityEngine.UI.Text>();
			DNE[i] = DText[i].transform.FindChild("DamageNum").GetComponent<DamageNumEmitter>();
		}
	}

	/// <summary>
	/// Same ring scheme over the 75 damage-number objects. ColorType 0 white, 1 green, 2 red, 3
	/// blue, all at 0.8 alpha; any other value keeps the slot's previous color.
	/// </summary>
	public void DamageNum(int DNum,float PosX,float PosY,int ColorType){
		//ݎfoNꍇǈĬ
		if(DTextNum >= DText.Length - 1){
			DTextNum = 0;
		}else if(DTextNum < DText.Length - 1){
			DTextNum++;
		}
		//ԍl
		dText[DTextNum].text = DNum.ToString();
		//ۑo͂̉̏
		if(ColorType == 0){
			dText[DTextNum].color = new Color(1,1,1,0.8f);
		}else if(ColorType == 1){
			dText[DTextNum].color = new Color(0.2f,1.0f,0.2f,0.8f);
		}else if(ColorType == 2){
			dText[DTextNum].color = new Color(1,0.2f,0.2f,0.8f);
		}else if(ColorType == 3){
			dText[DTextNum].color = new Color(0.2f,0.2f,1,0.8f);
		}
		//ʒuߗpB
		float width = 250;
		float Numx = Random.Range(-10 * (Screen.width/width),10 * (Screen.width/width));
		float Numy = Random.Range(-10 * (Screen.height/width),10 * (Screen.height/width));
		float PosYData = PosY + Numy + Screen.height * 0.1f;
		DNE[DTextNum].PosY = PosYData;
		//Wmbv\
		DText[DTextNum].transform.position = new Vector2(PosX + Numx,PosYData);
		DtextChild[DTextNum].transform.localPosition = new Vector2(0,0);
		//o_[WCŝTCY
		if(DNum < 100){
			DText[DTextNum].transform.localScale = new Vector2(1.25f,1.25f);
		}else if(DNum >= 100 && DNum < 200){
			DText[DTextNum].transform.localScale = new Vector2(1.5f,1.5f);
		}else if(DNum >= 200){
			DText[DTextNum].transform.localScale = new Vector2(2f,2f);
		}
		//o
		DText[DTextNum].SetActive(true);
		//eLXglo
		DtextChild[DTextNum].SetActive(true);
	}
	/// <summary>
	/// Spawns wave entries in order on a timer. Cycle B intervals replace cycle A once the enemy
	/// base HP fraction drops below ChangePerB; for example 3000 of 10000 HP gives 0.3.
	/// </summary>
	void EnemySpawnCheck(){
		// PI㕝𖢑Ήgp
		if(StageM.Stages[GM.SelectStage].NoEnemy) return;
		//oݒȂℏ
		EmSpawnInterval = StageM.Stages[GM.SelectStage].EnemyIntervalsA[EmSpawnNum];
		//per
		float PercentH = BM.EmFHQ_HP / (float)BM.EmFHQ_DefaultHP;

		if(StageM.Stages[GM.SelectStage].UseCycleB && PercentH < StageM.Stages[GM.SelectStage].ChangePerB){
			EmSpawnInterval = StageM.Stages[BM.StageNum].EnemyIntervalsB[EmSpawnNum];
		}
		//PCfoĂԂgp
		EmSpawnTimer += Time.deltaTime*1;
		//ݒ肵Ԃvv
		if(EmSpawnTimer > EmSpawnInterval){
			// If the next entry is still alive, nothing spawns and the timer keeps running, so it
			// fires as soon as that unit is gone.
			if(EnemyChara[EmSpawnNum].activeSelf) return;//퓬ə\ȂΏI\B

			EnemyChara[EmSpawnNum].transform.position = EmSpawn.transform.position;//EmSpawnWM܂B
			EnemyChara[EmSpawnNum].SetActive(true);	//	\

			//HP̐ݒ
			BM.EC[EmSpawnNum].HP = BM.EC[EmSpawnNum].DefaultHP;
			//jpԍߔ@
			if(EmSpawnNum < EnemyChara.Length){
				EmSpawnNum++;
			}
			// Wraps back to the first entry, so the wave order repeats for the whole battle.
			if(EmSpawnNum >= EnemyChara.Length) EmSpawnNum = 0;
			EmSpawnTimer = 0; //Ԃ0Ԃ
		}
	}
		void SetDebug(){
		// A negative stage index is clamped to 0 before use; the debug stage then overrides it
		// when UseDebug is set.
		if(GM.SelectStage < 0) GM.SelectStage = 0;
		//DebugpStage̐ݒ
		if(UseDebug) GM.SelectStage = VirtualStageNum;
		//ݒ
		if(UseFixLevel){
			OM.DebugUpdateLevel(FixedLevel);
		}
	}
}

/*
 * Runs a battle between five player operator slots and a set of enemy characters. Each slot's
 * state lives in OC.Activate and cycles through Logistics, Moving, Retreat, Combat and Defeated.
 * While the game is not paused, each frame earns resource points (RP) for Logistics slots, ends
 * combat once a side has no active characters, and advances regroup timers. It then checks both
 * headquarters' HP, redraws the firepower bars and ticks the time limit. Button presses spend RP
 * to dispatch units or switch between advance and retreat; UnitAttack and EnemyAttack apply damage
 * and recycle defeated characters back to their spawn points.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleManager : MonoBehaviour {
	/// <summary>
	/// Per-slot operator data indexed 0 to 4: Activate state, Cost, Operators[i].HP and
	/// OrtLogistics.
	/// </summary>
	[HideInInspector] public OperatorChecker OC;
	GameManager GM;
	SoundManager SM;
	PauseManager PM;
	FieldObjManager FOM;
	DoctrineManager DocM;
	SceneManager SceneM;
	StageManager StageM;
	UIEffect UIE;
	BattleInfoManager BIM;
	TowerController TC;
	/// <summary>
	/// Latches once FinishCheck has ended the battle, so the scene change and result effects run
	/// only once.
	/// </summary>
	bool Finish;
	public Text[] ButtonText= new Text[5];
	public Image[] ButtonBack= new Image[5];
	public Image[] FHQLifeBar= new Image[2];
	public Transform[] FHQPos= new Transform[2];
	public Text[] IngameNums;
	public Text[] CostNums;
	public int BattleUnitNum;
	public int BattleEnemyNum;
	public int StageNum;
	public GameObject[] BattleSystemText= new GameObject[3];
	[HideInInspector] public float LogisticPower = 1.0f;
	/// <summary>
	/// Base RP granted by SetNums; with a stage AddStartResource of 10, RP grows by 40.
	/// </summary>
	int DefaultResource = 30;
	public int[] FirePower=new int[3];
	public int[] EmFirePower=new int[3];
	public Image[] PLFireBar=new Image[3];
	public Image[] EMFireBar=new Image[3];
	/// <summary>
	/// Seconds each Logistics slot has built toward OpesResFull; each time the timer fills, the
	/// slot earns RP.
	/// </summary>
	float[] OpesResTimer= new float[5];
	float OpesResFull = 10;
	/// <summary>
	/// Button height per slot, which doubles as the slot's gauge (resource, regroup or HP).
	/// </summary>
	float[] ButtonScale = new float[5];
	/// <summary>
	/// Time a Defeated slot has built toward RegroupDelay before it returns to Logistics.
	/// </summary>
	float[] RegroupTimer= new float[5];
	public GameObject[] UIObj;
	public Animator[] OpeButtonAnim;
	public Animator[] CostWindowAnim;
	float RegroupDelay = 20;
	float ButtonDefaultScale;
	[HideInInspector] public float RevisRegroup;
	public GameObject[] CurrentHPObj= new GameObject[5];
	public Text[] CurrentHPText= new Text[5];
	public int OwnFHQ_HP=500;
	public int EmFHQ_HP=500;
	public int OwnFHQ_DefaultHP=500;
	[HideInInspector] public int EmFHQ_DefaultHP=500;
	float OwnFHQ_DefaultX;
	float EmFHQ_DefaultX;
	/// <summary>
	/// DownTimer gathers frame time; DownTime counts the whole seconds left on the stage limit.
	/// </summary>
	float DownTimer;
	int DownTime;
	public Animator[] UIAnim;
	[HideInInspector] public UnitController[] UC= new UnitController[5];
	[HideInInspector] public EnemyController[] EC;
	public int RP;
	//Public
	public int[] DeathSE= new int[3];

	// Use this for initialization
	void Start () {
		OC= GetComponent<OperatorChecker>();
		PM= GetComponent<PauseManager>();
		FOM= GetComponent<FieldObjManager>();
		UIE= GetComponent<UIEffect>();
		DocM= GetComponent<DoctrineManager>();
		BIM= GetComponent<BattleInfoManager>();
		TC= GetComponent<TowerController>();
		GM= GlobalManager.Singleton.Game;
		SM= GlobalManager.Singleton.Sound;
		SceneM = GlobalManager.Singleton.Scene;
		StageM = GlobalManager.Singleton.Stage;
		// Full gauge height is read from the first button, and OpeGaugeUI scales every button
		// against it.
		ButtonDefaultScale = ButtonBack[0].transform.localScale.y;
		BattleSystemText[0].SetActive(true);
		// SetUI_Text fixes GM.SelectStage before any other code here reads it.
		SetUI_Text();
		ButtonColorRenew();	
	}
	
	// Update is called once per frame
	void Update () {
		// While paused, no timer, gauge or countdown advances.
		if(PM.Pausing)return;
		OperatorsResource();
		FireEndCheck();
		OpesRegroup();
		FinishCheck();
		FireInformation();
		CountDown();
	}

	public void SetNums(){
		int AddStartResource =StageM.Stages[GM.SelectStage].AddStartResource;
		// In debug mode, the start bonus comes from the virtual stage instead.
		if(FOM.UseDebug)AddStartResource =StageM.Stages[FOM.VirtualStageNum].AddStartResource;
		// Adds to the current RP rather than replacing it.
		RP += DefaultResource +AddStartResource;
		StageNum = GM.SelectStage;
		IngameNums[0].text = RP.ToString();
		OwnFHQ_DefaultX = FHQLifeBar[0].transform.localScale.x;
		EmFHQ_DefaultX = FHQLifeBar[1].transform.localScale.x;
		// Both headquarters start at full stage HP; the default values also serve later as the
		// base for the time-up HP ratios.
		OwnFHQ_DefaultHP =StageM.Stages[StageNum].OwnFHQHP;
		EmFHQ_DefaultHP =StageM.Stages[StageNum].EnemyFHQHP;
		OwnFHQ_HP = OwnFHQ_DefaultHP;
		EmFHQ_HP = EmFHQ_DefaultHP;
		TC.SetTower();
	}

	void SetUI_Text(){
		if(FOM.UseDebug)GM.SelectStage = FOM.VirtualStageNum;
		// A selection of -1 falls back to stage 0.
		if(GM.SelectStage == -1)GM.SelectStage =0;
		// A positive limit shows the timer and seeds DownTime; zero or a negative limit hides it.
		if(StageM.Stages[GM.SelectStage].TimeLimit > 0){
			UIObj[0].SetActive(true);
			IngameNums[2].text = StageM.Stages[GM.SelectStage].TimeLimit.ToString();
			DownTime = StageM.Stages[GM.SelectStage].TimeLimit;
		}
		if(StageM.Stages[GM.SelectStage].TimeLimit <= 0)UIObj[0].SetActive(false);
	}

	public void SetCostUI(){
		// Always writes five entries, so CostNums and OC.Cost need at least five.
		for(int i=0;i<5;i++)CostNums[i].text = OC.Cost[i].ToString();
	}

	void FireInformation(){
		int TotalFire=0;
		for(int i=0;i<FirePower.Length;i++){
			// The sums are rebuilt from scratch each frame.
			FirePower[i]=0;
			EmFirePower[i]=0;
		}
		for(int i=0;i<FOM.UnitChara.Length;i++){
			if(FOM.UnitChara[i].activeSelf){
				for(int j=0;j<FirePower.Length;j++){
					FirePower[j]+=UC[i].FirePower[j];
					TotalFire += UC[i].FirePower[j];
				}
			}
			for(int j=0;j<FirePower.Length;j++){
				// Scaled by 0.0004 and negated so the player bars extend the other way; for
				// example, 500 firepower gives an x scale of -0.2. The bars are redrawn inside the
				// character loop, so the final pass shows the full total.
				float FireValue = FirePower[j]*0.0004f*-1.0f;
				PLFireBar[j].transform.localScale=new Vector2(FireValue,PLFireBar[j].transform.localScale.y);
			}
		}
		for(int i=0;i<FOM.EnemyChara.Length;i++){
			if(FOM.EnemyChara[i].activeSelf){
				for(int j=0;j<EmFirePower.Length;j++){
					EmFirePower[j]+=EC[i].FirePower[j];
					TotalFire += EC[i].FirePower[j];
				}
			}
			for(int j=0;j<FirePower.Length;j++){
				float EmFireValue = EmFirePower[j]*0.0004f*1.0f;
				// Enemy bars stop at 0.5, which is reached at 1250 firepower; player bars have no
				// limit.
				if(EmFireValue>0.5f)EmFireValue = 0.5f;
				EMFireBar[j].transform.localScale=new Vector2(EmFireValue,EMFireBar[j].transform.localScale.y);
			}

		}
		// The center ring receives the combined firepower of both sides.
		BIM.SetCenterRing(TotalFire);
	}

	void OperatorsResource(){
		for(int i=0;i<OpesResTimer.Length;i++){
			if(OC.Activate[i]== OperatorChecker.Act.Logistics){
				float LogsCorrection = DocM.LogsValueCorrection(i);
				// Fill rate is 1 plus OrtLogistics percent plus the doctrine correction; with
				// OrtLogistics 50 and no correction, the 10-second gauge fills in about 6.7 s.
				OpesResTimer[i]+=Time.deltaTime * (1.0f+OC.OrtLogistics[i]*0.01f+LogsCorrection);
				OpeGaugeUI(i);
				if(OpesResTimer[i] >= OpesResFull){
					// Resets to zero, so any overshoot past OpesResFull is dropped.
					OpesResTimer[i] = 0;
					int LogsRP = DocM.LogsChargeCorrection(i);
					OpeButtonAnim[i].SetTrigger("Up");
					PlusRP(1+LogsRP);
				}
			}
		}
	}

	public void PlusRP(int GetRP){
		// Gains are skipped once RP reaches 9999; the check happens before adding.
		if(RP < 9999){
			RP+=GetRP;
			IngameNums[0].text = RP.ToString();
			UIE.GetResource(GetRP);
		}
	}

	/// <summary>
	/// Logistics dispatches the unit; Moving and Retreat toggle each other; in Combat only
	/// UnitState flips, while Activate stays Combat.
	/// </summary>
	public void InputOpeButton(int UnitNum){
		if(PM.Pausing)return;
		if(OC.Activate[UnitNum]== OperatorChecker.Act.Logistics){
			DispatchUnit(UnitNum);
			UC[UnitNum].LifeScaling();
		}
		else if(OC.Activate[UnitNum]== OperatorChecker.Act.Moving){//進軍⇒退却
			ButtonText[UnitNum].text = "退却";
			SM.PlaySE(76,0.8f);
			UC[UnitNum].UnitState = UnitController.uState.Retreat;
			OC.Activate[UnitNum] =  OperatorChecker.Act.Retreat;
			// Retreating out of a fight ends combat mode and stops any attack on the base.
			if(UC[UnitNum].Combat){
				UC[UnitNum].EndCombatMode ();
				UC[UnitNum].BaseAttack = false;
			}
		}else if(OC.Activate[UnitNum]== OperatorChecker.Act.Retreat){//退却⇒進軍
			ButtonText[UnitNum].text = "進軍";
			UC[UnitNum].UnitState = UnitController.uState.Advance;
			SM.PlaySE(76);
			OC.Activate[UnitNum] =  OperatorChecker.Act.Moving;
		}else if(OC.Activate[UnitNum]== OperatorChecker.Act.Combat){//戦闘⇒信地移動or退却
			if(UC[UnitNum].UnitState == UnitController.uState.Retreat){
				ButtonText[UnitNum].text = "進軍";
				UC[UnitNum].UnitState = UnitController.uState.Advance;
			}else if(UC[UnitNum].UnitState == UnitController.uState.Advance){
				ButtonText[UnitNum].text = "退却";
				UC[UnitNum].UnitState = UnitController.uState.Retreat;
				if(UC[UnitNum].Combat){
					UC[UnitNum].EndCombatMode ();
					UC[UnitNum].BaseAttack = false;
				}
			}
		}
	}
	void DispatchUnit(int UnitNum){
		// When RP is short, only the shortage animation and sound play, and the slot's state is
		// left unchanged.
		if(RP < OC.Cost[UnitNum]){
			CostWindowAnim[UnitNum].SetTrigger("Shortage");	
			SM.PlaySE(66,1.0f);
			return;
		}
		RP -= OC.Cost[UnitNum];
		DocM.DispatchCorrection(UnitNum,OC.Cost[UnitNum]);
		ButtonText[UnitNum].text = "進軍";
		OC.Activate[UnitNum] =  OperatorChecker.Act.Moving;
		UC[UnitNum].UnitState = UnitController.uState.Advance;//攻撃出しちゃう
		// The unit restarts at full operator HP and at the own spawn point.
		UC[UnitNum].UnitHP = OC.Operators[UnitNum].HP;
		UC[UnitNum].MoveX  =FOM.OwnSpawn.position.x;
		IngameNums[0].text = RP.ToString();
		FOM.UnitChara[UnitNum].transform.position = FOM.OwnSpawn.position;
		FOM.UnitChara[UnitNum].SetActive(true);
		ButtonColorRenew();
		OpeGaugeUI(UnitNum);
		UC[UnitNum].SallyEvent();//行きがけ
		SM.PlaySE(UC[UnitNum].SallySE,1.0f);
		CostWindowAnim[UnitNum].SetTrigger("Sally");
		BIM.SetCurrentHP(UnitNum,UC[UnitNum].UnitHP);
		CurrentHPObj[UnitNum].SetActive(true);
	}

	public void UnitAttack(int uNum,int FireInfantry,int FireTank,int FireAircraft){//uNumはユニットの攻撃順数値
		//OwnFHQ側のユニットがEmFHQを攻撃
		int MoraleRevis=0;
		// The enemy HQ is hit only while player units are counted in battle, no enemies are, and
		// this unit is attacking the base. Morale corrections for kinds 0 and 1 are summed; for
		// example, fire 10+5+0 with corrections 2 and 1 deals 18.
		if(BattleUnitNum > 0 && BattleEnemyNum <= 0 && UC[uNum].BaseAttack){
			for(int i=0;i<2;i++)MoraleRevis += DocM.FireValueCorrection(uNum,i);
			EmFHQ_HP -= (FireInfantry+FireTank+FireAircraft+MoraleRevis);
			FOM.DamageNum (FireInfantry+FireTank+FireAircraft+MoraleRevis,FOM.EmSpawn.position.x,FOM.EmSpawn.position.y,0);
			DocM.EmBaseDamaged(uNum);
			return;
		}
		//ユニット側
		for(int i=0;i<EC.Length;i++){
			float SandCorrection =1.0f;
			if(EC[i].Combat){//敵が交戦状態
				if(StageM.Stages[GM.SelectStage].SandStorm){
					// Random.Range on ints excludes the upper bound, giving 0 to 4, so infantry
					// damage is zeroed one time in five; only infantry uses this factor.
					int SandRand = Random.Range(0,5);
					if(SandRand == 1)SandCorrection = 0;
				}
				if(EC[i].EnemyType == EnemyController.EmType.Infantory){
					MoraleRevis = DocM.FireValueCorrection(uNum,0);
					int TotalDamage = (int)((FireInfantry + MoraleRevis) * SandCorrection);
					EC[i].HP -= TotalDamage;
					FOM.DamageNum(TotalDamage,FOM.EnemyChara[i].transform.position.x,FOM.EnemyChara[i].transform.position.y,1);
				}
				else if(EC[i].EnemyType == EnemyController.EmType.Vehicle){
					MoraleRevis = DocM.FireValueCorrection(uNum,1);
					EC[i].HP -= FireTank + MoraleRevis;
					FOM.DamageNum(FireTank + MoraleRevis,FOM.EnemyChara[i].transform.position.x,FOM.EnemyChara[i].transform.position.y,2);
				}
				else if(EC[i].EnemyType == EnemyController.EmType.Aircraft){
					MoraleRevis = DocM.FireValueCorrection(uNum,2);
					// For example, aircraft fire 20 plus morale 3 makes 23, the storm adds 6 (6.9
					// truncated), and the hit deals 29.
					int StormRevis = 0; if(StageM.Stages[GM.SelectStage].Storm)StormRevis = (int)((FireAircraft+MoraleRevis) * 0.3f);
					EC[i].HP -= FireAircraft + MoraleRevis + StormRevis;
					FOM.DamageNum(FireAircraft + MoraleRevis + StormRevis,FOM.EnemyChara[i].transform.position.x,FOM.EnemyChara[i].transform.position.y,3);
				}
				// A destroyed enemy is hidden and reset to full HP at its spawn point so the same
				// object can be reused.
				if(EC[i].HP <=0){
					// Runs before deactivation so that a self-destruct blast still resolves from
					// this enemy.
					SuicideCheck (i);//死亡時ダメージ演算
					FOM.EnemyChara[i].SetActive(false);
					FOM.PlayEffect(EC[i].BreakEff,FOM.EnemyChara[i].transform.position.x,FOM.EnemyChara[i].transform.position.y);
					FOM.EnemyChara[i].transform.position = FOM.EmSpawn.transform.position;
					DocM.DestroyCorrection (EC[i].EnemyType);
					EC[i].HP = EC[i].DefaultHP;
					EC[i].LifeScaling();
					EC[i].MoveX = EC[i].DefaultX;
					EC[i].BaseAttack = false;
					EC[i].EndCombat();
					if(EC[i].EnemyType == EnemyController.EmType.Infantory){
						SM.PlaySE(DeathSE[0],1.0f);
					}
					else if(EC[i].EnemyType == EnemyController.EmType.Vehicle){
						SM.PlaySE(DeathSE[1],1.0f);
					}
					else if(EC[i].EnemyType == EnemyController.EmType.Aircraft){
						SM.PlaySE(DeathSE[2],1.0f);
					}
				}
			}
		}
		// Called once per attack in the unit path; the HQ path returns before reaching it.
		DocM.EmDamaged(uNum);//戦意低下
	}

	void SuicideCheck(int EmNum){
		if(!EC[EmNum].Suicide)return;
		// The blast uses SuicidePower in both the infantry and tank channels and 0 for aircraft.
		// It goes through EnemyAttack, so it hits the player HQ when that path's conditions hold.
		EnemyAttack (EmNum,EC[EmNum].SuicidePower,EC[EmNum].SuicidePower,0);
	}

	public void EnemyAttack(int EnemyNumber,int FireInfantry,int FireTank,int FireAircraft){
		//OwnFHQを攻撃
		if(BattleEnemyNum > 0 && BattleUnitNum <= 0 && EC[EnemyNumber].BaseAttack){//拠点へ攻撃
			// The random spread runs from -5 to 4. For example, fire 20 with DRand 3 and a damage
			// rate of 0.5 gives 11 (11.5 truncated).
			int DRand = Random.Range(-5,5);
			int FHQDamage = FireInfantry + FireTank + FireAircraft + DRand;
			float DamageRate = DocM.OwnFHQDamageValueCorrection ();
			FHQDamage = (int)(FHQDamage * DamageRate);
			FOM.DamageNum (FHQDamage,FOM.OwnSpawn.transform.position.x,FOM.OwnSpawn.transform.position.y,0);
			OwnFHQ_HP -= FHQDamage;
			 return;
		}
		//ユニット奇襲
		for(int i=0;i<UC.Length;i++){
			float DamageRate = 0;
			//ユニットが交戦状態（戦闘中＋進軍中）
			float MoralRevision = 1.0f - 0.1f*(BattleUnitNum-1.0f);
			int Damage=0;
			if(UC[i].Combat){
				if(UC[i].UnitType == UnitController.uType.Infantory){
					DamageRate = DocM.DamageValueCorrection(i,0);
					if(StageM.Stages[GM.SelectStage].SandStorm){
						// Infantry takes no damage one time in three during a sandstorm.
						int SandRand = Random.Range(0,3);
						if(SandRand == 1)DamageRate = 0;
					}
					Damage = (int)(FireInfantry * DamageRate*MoralRevision);			
					UC[i].UnitHP -= Damage;
					FOM.DamageNum (Damage,FOM.UnitChara[i].transform.position.x,FOM.UnitChara[i].transform.position.y,1);
				}else if(UC[i].UnitType == UnitController.uType.Vehicle){
					DamageRate = DocM.DamageValueCorrection(i,1);				
					Damage = (int)(FireTank * DamageRate*MoralRevision);
					UC[i].UnitHP -= Damage;
					FOM.DamageNum (Damage,FOM.UnitChara[i].transform.position.x,FOM.UnitChara[i].transform.position.y,2);
				}else if(UC[i].UnitType == UnitController.uType.Aircraft){
					DamageRate = DocM.DamageValueCorrection(i,2);
					// In a storm, aircraft take 30% more damage, as in UnitAttack.
					int StormRevis = 0; if(StageM.Stages[GM.SelectStage].Storm)StormRevis = (int)(FireAircraft*DamageRate*MoralRevision*0.3f);
					// For example, with fire 20, rate 1 and morale factor 1, the damage is 20 + 6
					// = 26.
					Damage = (int)(FireAircraft * DamageRate*MoralRevision)+StormRevis;			
					UC[i].UnitHP -= Damage;
					FOM.DamageNum (Damage,FOM.UnitChara[i].transform.position.x,FOM.UnitChara[i].transform.position.y,3);
				}
				// A slot whose type matches none of the branches reports 0 damage here.
				DocM.CulculatedDamage(Damage);
				// A defeated slot goes to Defeated, which starts its regroup timer, and its unit
				// is reset to full HP at spawn in Advance state.
				if(UC[i].UnitHP <= 0){
					ButtonText[i].text = "再編";
					DocM.DeathCorrection(i,UC[i].UnitType);
					OC.Activate[i] = OperatorChecker.Act.Defeated;
					FOM.UnitChara[i].SetActive(false);
					FOM.PlayEffect(UC[i].BreakEff,FOM.UnitChara[i].transform.position.x,FOM.UnitChara[i].transform.position.y);
					FOM.UnitChara[i].transform.position = FOM.OwnSpawn.transform.position;
					UC[i].EndCombatMode ();
					UC[i].BaseAttack = false;
					UC[i].UnitState = UnitController.uState.Advance;
					UC[i].UnitHP = OC.Operators[i].HP;
					UC[i].MoveX = UC[i].defaultX;
					ButtonColorRenew();
					CurrentHPObj[i].SetActive(false);
					if(UC[i].UnitType == UnitController.uType.Infantory){
						SM.PlaySE(DeathSE[0],1.0f);
					}
					else if(UC[i].UnitType == UnitController.uType.Vehicle){
						SM.PlaySE(DeathSE[1],1.0f);
					}
					else if(UC[i].UnitType == UnitController.uType.Aircraft){
						SM.PlaySE(DeathSE[2],1.0f);
					}
				}
				// Refreshes the gauge, which shows remaining HP or, after a defeat, regroup
				// progress.
				OpeGaugeUI(i);
			}
		}
	}

	void FireEndCheck(){
		// LifeCheck(1) also zeroes BattleEnemyNum when no enemy is active.
		bool EmLife = LifeCheck(1);
		bool OwnLife = LifeCheck(0);
		for(int i=0;i<UC.Length;i++){
			// Units still fighting, but not attacking the base, leave combat once no enemy is
			// active. They return to Moving or Retreat according to UnitState.
			if(!EmLife && !UC[i].BaseAttack && UC[i].Combat){
				UC[i].EndCombatMode();
				if( UC[i].UnitState == UnitController.uState.Advance ){
					OC.Activate[i]= OperatorChecker.Act.Moving;
				}else if(UC[i].UnitState == UnitController.uState.Retreat){
					OC.Activate[i]= OperatorChecker.Act.Retreat;
				}
			}
		}
		for(int i=0;i<EC.Length;i++){
			if(!OwnLife && !EC[i].BaseAttack && EC[i].Combat){
				EC[i].EndCombat();
			}
		}
		DocM.EndCombatCorrection();
	}

	bool LifeCheck(int SideNum){
		bool BattleTrigger = false;
		// Side 0 only reports; side 1 also resets the enemy battle count. Any other side value
		// returns false.
		if(SideNum ==0)//自分側
		for(int i=0;i<FOM.UnitChara.Length;i++){
			if(FOM.UnitChara[i].activeSelf)BattleTrigger=true;
		}
		if(SideNum == 1){//相手側
			for(int i=0;i<FOM.EnemyChara.Length;i++){
				if(FOM.EnemyChara[i].activeSelf)BattleTrigger=true;
			}
			if(!BattleTrigger)BattleEnemyNum=0;
		}
		return BattleTrigger;
	}

	public void CompletePullout(int UnitNum){//後退完了
		float ReturnRatio = DocM.RetreatReturn(UnitNum);
		int ResourceRevis = DocM.RetreatReturnValue (UnitNum);
		// The refund is the cost times the ratio, truncated, plus a bonus; for example, cost 15 at
		// 0.5 with a bonus of 2 gives 9.
		PlusRP ((int)(OC.Cost [UnitNum] * ReturnRatio)+ResourceRevis );
		ButtonText[UnitNum].text = "兵站";
		FOM.UnitChara[UnitNum].SetActive(false);
		OC.Activate[UnitNum] = OperatorChecker.Act.Logistics;
		UC[UnitNum].UnitState = UnitController.uState.Advance;
		FOM.UnitChara[UnitNum].transform.position = FOM.OwnSpawn.position;
		IngameNums[0].text = RP.ToString();	
		ButtonColorRenew();
		SM.PlaySE(65);
		CurrentHPObj[UnitNum].SetActive(false);
	}

	void OpesRegroup(){
		for(int i=0;i<RegroupTimer.Length;i++){
			if(OC.Activate[i]==OperatorChecker.Act.Defeated){
				RevisRegroup = DocM.RegroupSpeedCorrection(UC[i].UnitType);
				// Takes 20 s at the base rate; a correction of 0.25 shortens this to 16 s.
				RegroupTimer[i]+=Time.deltaTime*(1.0f+RevisRegroup);
				OpeGaugeUI(i);
				if(RegroupTimer[i] >= RegroupDelay){
					OC.Activate[i] = OperatorChecker.Act.Logistics;
					RegroupTimer[i]=0;
					// The resource timer is also cleared, so the returning slot's gauge starts
					// empty.
					OpesResTimer[i]=0;
					DocM.ReturnCorrection(i);
					ButtonColorRenew();
					ButtonText[i].text = "兵站";
				}
			}
		}
	}

	public void FinishCheck(){
		// The enemy HQ is checked first, so if both reach zero in the same frame the result is a
		// victory.
		if(EmFHQ_HP <= 0 && !Finish){
			SceneM.ChangeScene(2);
			FHQLifeBar[1].color = new Color(0,0,0,0);
			UIE.PlayEffect(2,FHQPos[1].position.x-100.0f,FHQPos[1].position.y);
			GM.Victory = true;
			SM.PlaySE(24,1.0f);
			BattleSystemText[1].SetActive(true);
			Finish=true;
			PM.PauseButton.SetActive(false);
		}else if(OwnFHQ_HP <= 0 && !Finish){
			SceneM.ChangeScene(2);
			FHQLifeBar[0].color = new Color(0,0,0,0);
			UIE.PlayEffect(2,FHQPos[0].position.x+100.0f,FHQPos[0].position.y);
			GM.Victory = false;
			BattleSystemText[2].SetActive(true);
			Finish=true;
			PM.PauseButton.SetActive(false);
		}
	}

	void ButtonColorRenew(){
		for(int i=0;i<ButtonBack.Length ;i++){
			// Green marks Logistics and faded white marks Defeated; Moving, Retreat and Combat all
			// show red.
			if(OC.Activate[i] == OperatorChecker.Act.Logistics){
				ButtonBack[i].color =new Color(0,1.0f,0,0.8f);
			}else if(OC.Activate[i] == OperatorChecker.Act.Defeated ){
				ButtonBack[i].color = new Color(1.0f,1.0f,1.0f,0.5f);
			}else {
				ButtonBack[i].color = new Color(1.0f,0.25f,0.25f,0.8f);
			}
		}
	}

	void OpeGaugeUI(int OpesNum){
		if(OC.Activate[OpesNum] == OperatorChecker.Act.Logistics ){
			// The gauge shows resource progress, regroup progress or HP fraction, depending on
			// state.
			ButtonScale[OpesNum] = (OpesResTimer[OpesNum] / OpesResFull)*ButtonDefaultScale;
		}else if(OC.Activate[OpesNum]== OperatorChecker.Act.Defeated ){
			ButtonScale[OpesNum] = ((RegroupTimer[OpesNum]/RegroupDelay)*ButtonDefaultScale);
		}else {
			// For example, 60 of 120 HP gives half the default height.
			ButtonScale[OpesNum] = (UC[OpesNum].UnitHP/(float)OC.Operators[OpesNum].HP)*ButtonDefaultScale;
			BIM.SetCurrentHP(OpesNum,UC[OpesNum].UnitHP);
		}
		ButtonBack[OpesNum].transform.localScale=new Vector2(ButtonBack[OpesNum].transform.localScale.x,ButtonScale[OpesNum]);
	}

	void CountDown(){
		// Skips when the stage has no limit or the time has already run out.
		if(StageM.Stages[GM.SelectStage].TimeLimit == 0 || DownTime <= 0)return;
		DownTimer += Time.deltaTime;
		if(DownTimer >= 1){
			// Clearing the timer to zero discards the fraction past one second.
			DownTimer = 0;
			DownTime --;
			IngameNums[2].text = DownTime.ToString();
			UIAnim[0].SetTrigger("Update");
			if(DownTime <= 0){
				// Compares HP percentages. For example, own 300/500 is 60% and enemy 200/400 is
				// 50%, so the player is ahead and wins unless TimeUpLose is set. A tie counts as a
				// loss.
				float PlayerHPRatio = (float)OwnFHQ_HP / (float)OwnFHQ_DefaultHP *100.0f;
				float TargetHPRatio = (float)EmFHQ_HP / (float)EmFHQ_DefaultHP *100.0f;
				if(PlayerHPRatio <= TargetHPRatio){
					OwnFHQ_HP = 0;
				}
				if(PlayerHPRatio > TargetHPRatio){
					if(StageM.Stages[GM.SelectStage].TimeUpLose){
						OwnFHQ_HP = 0;
					}else
						EmFHQ_HP = 0;
				}
				// Checked at once, so the result shows in the same frame the time runs out.
				FinishCheck();
			}
		}
	}

}

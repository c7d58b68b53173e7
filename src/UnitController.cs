/*
 * Drives one player unit that advances right or retreats left, fights when it comes within battle
 * range of the enemy front or touches EnemyFHQ, and shows contact effects from its operator's
 * buff. Each frame Update sets the animation, runs ContactCheck against PC.EmFront, and then
 * either updates the life bar in combat or moves the unit. OpenCombat and EndCombatMode keep
 * BM.BattleUnitNum as the count of units in combat by changing it only when Combat flips, while
 * OpenCombat also marks the operator slot as fighting in BM.OC.Activate. The contact effect timer
 * advances only out of combat.
 */
using UnityEngine;

using UnityEngine.UI;

public class UnitController : MonoBehaviour {

	public int UnitNum;


	public enum uType { Infantory, Vehicle, Aircraft };

	public enum uState { Advance, Retreat };

	[HideInInspector]
	public Animator UnitAnim;

	public Transform AtkEffPos;

	public Transform ShotGasPos;

	[HideInInspector]
	public int DefaultHP;

	public int BreakEff;

	public uType UnitType;

	public bool Combat;
	public bool BaseAttack;

	public uState UnitState;


	public Image LifeBarBase;

	public Image LifeBar;

	[HideInInspector]
	public float MoveX;

	[HideInInspector]
	public float defaultX;

	[HideInInspector]
	public BattleManager BM;

	[HideInInspector]
	public FieldObjManager FOM;

	[HideInInspector]
	public PositionChecker PC;

	[HideInInspector]
	public OperatorChecker OC;

	[HideInInspector]
	public SoundManager SM;

	public DoctrineManager DocM;

	[HideInInspector]
	public UIEffect UIE;

	[HideInInspector]
	public bool UseBDEff;

	public int UnitHP = 100;

	public float AdvanceSpeed = 15;

	public int[] FirePower = new int[3];
	private float BarScale = 1;

	public float CombatRange;

	private StageManager StageM;
	private GameManager GM;

	/// <summary>
	/// EffTimer starts at the 3-second interval, so the first contact can show its effect at once.
	/// </summary>
	private float EffTimer = 3;
	private float EffInterval = 3;

	public int[]   FireSE;
	public int     SallySE = 13;
	public Vector2 PitchRange = new Vector2(0.8f, 1.2f);
	public Vector2 DelayRange = new Vector2(0, 0);



	void Start () {
	
		// SetupComponent must run first, since WeatherCheck reads StageM and GM.
		SetupComponent ();
	
		MoveX = transform.position.x;
		defaultX = MoveX;

		// Storms slow aircraft, as for the enemy.
		WeatherCheck ();

		if(UnitType == uType.Infantory) {
		
			LifeBar.color = new Color (0, 1, 0, 0.6f);
		
		}else if(UnitType == uType.Vehicle) {
		
			LifeBar.color = new Color(1, 0, 0, 0.6f);
			
		}else if(UnitType == uType.Aircraft) {
		
			LifeBar.color = new Color(0, 0, 1, 0.6f);
			
		}

		float BarY = LifeBar.rectTransform.localPosition.y + Random.Range(0.0f, 4.0f) * (Screen.height * 0.02f);

		// The same random height goes to the base and the bar so they stay aligned; the offset is
		// 0 to 4 steps of 2% of screen height.
		LifeBarBase.rectTransform.localPosition = new Vector2 (LifeBarBase.transform.localPosition.x, BarY);
		LifeBar.rectTransform.localPosition = new Vector2 (LifeBar.transform.localPosition.x, BarY);
	
	}





	void SetupComponent () {
	
		UnitAnim = GetComponent <Animator>();
		StageM = GlobalManager.Singleton.Stage;
		GM = GlobalManager.Singleton.Game;
	}




	void Update () {
	
		CheckAnim ();
		ContactCheck (UnitNum);

		// ContactCheck ends combat when out of range even during a base attack, so this call
		// reopens it in the same frame.
		if(BaseAttack == true) { 
		
			OpenCombat ();
		}


		if(Combat == true) {
		
			LifeScaling ();
			// Returning here keeps EffTimer frozen while fighting, so the cooldown counts only
			// time spent out of combat.
			return;
		
		}

		if(Combat == false && BaseAttack == false) {
		
			UnitMove ();
		}

		if(EffTimer < EffInterval) {
		
			EffTimer += Time.deltaTime;
		
		}




	}



	void UnitMove () {

		SetAnim ("Moving");

		float MoveRate = 1;

		// DocM.GodStay doubles the speed.
		if(DocM.GodStay == true) {
		
			MoveRate = 2f;

		}else if(DocM.GodStay == false) {
		
			MoveRate = 1;
		}


		if(UnitState == uState.Advance) {
		
			// At width 1000, AdvanceSpeed 15, MoveRate 2 and a 0.02 s frame, MoveX grows by 0.02 ×
			// 40 × 15 × 2 = 24.
			MoveX += Time.deltaTime * (Screen.width / 25f) * AdvanceSpeed * MoveRate;
			transform.position = new Vector2(MoveX, transform.position.y);
		
		}else if(UnitState == uState.Retreat) {
		
			MoveX -= Time.deltaTime * (Screen.width / 25f) * AdvanceSpeed * MoveRate;
			transform.position = new Vector2(MoveX, transform.position.y);

		}

	}


	void ContactCheck (int OwnNum) {
	
		// Gap from this unit to the enemy front; below PC.BattleRange opens combat, otherwise
		// combat ends.
		CombatRange = PC.EmFront - PC.UnitsPos[OwnNum];

		if(PC.BattleRange > CombatRange) {		//前線に滑り込んだ場合
		
			OpenCombat ();
		
		}else {

			EndCombatMode ();

		}
	}




	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name == "BreakawayArea") {
		
			// Entering this area reports the unit to BM as pulled out.
			BM.CompletePullout (UnitNum);
		}

		if(other.gameObject.name == "EnemyFHQ") {

			if(BaseAttack == true) {
			
				return;
			}

			OpenCombat ();
			BaseAttack = true;
			
		}

		if (other.gameObject.name == "SafetyHit") {
		
			// Resets MoveX, so the next UnitMove places the unit at x 0 plus one frame's step.
			MoveX = 0;
		}
	}



	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.name == "EnemyFHQ") {

			BaseAttack = false;
			EndCombatMode ();

		}
	}





	void OpenCombat () {

		if(Combat == false) {
		
			// Counted only on entering combat, like the contact effect below; the lines after this
			// block run on every call.
			BM.BattleUnitNum++;

			// The buff effect plays when the operator allows it and at least EffInterval seconds
			// have built up: effect 3 with sound 9 for FireBuff, effect 4 for DurabilityBuff.
			if(OC.Operators[UnitNum].UseBDContactEff == true && EffInterval <= EffTimer) {

				if(OC.Operators[UnitNum].BDEffect == OperatorState.BDEffType.FireBuff) {

					UIE.PlayEffect (3, transform.position.x, transform.position.y);
					SM.PlaySE (9, 1.0f);
				}

				if(OC.Operators[UnitNum].BDEffect == OperatorState.BDEffType.DurabilityBuff) {

					UIE.PlayEffect (4, transform.position.x, transform.position.y);

				}

				EffTimer = 0;
			}
		
		}
		
		
		// Each call, including every frame in range, marks the operator as in combat and calls
		// DocM.StartCombatCorrection again.
		BM.OC.Activate[UnitNum] = OperatorChecker.Act.Combat;

		DocM.StartCombatCorrection ();

		Combat = true;

	}



	void OpenAttack () {


		BM.UnitAttack (UnitNum, FirePower [0], FirePower [1], FirePower [2]);
	
	}




	public void EndCombatMode () {
	
		if(Combat == true) {
		
			BM.BattleUnitNum--;
			Combat = false;
		
		}
	
	}





	void WeatherCheck () {
	
		if(StageM.Stages[GM.SelectStage].Storm == true) {
		
			if(UnitType == uType.Aircraft) {
			
				// Runs once from Start, halving an aircraft's AdvanceSpeed a single time.
				AdvanceSpeed = AdvanceSpeed * 0.5f;
			}
		}
	
	}



	void AttackEffect (int AtkEff) {
	
		// Scatters the hit effect up to 20 units either side of AtkEffPos.
		float Range = Random.Range (-20.0f, 20.0f);

		FOM.PlayEffect (AtkEff, AtkEffPos.position.x + Range, AtkEffPos.position.y);
	}




	void ShotGasEffect (int GasEff) {
	
		FOM.PlayEffect (GasEff, ShotGasPos.position.x, ShotGasPos.position.y);
	
	}



	void UnitSE (int UseSENum) {

		float Pitch = Random.Range(PitchRange.x, PitchRange.y);
		float Delay = Random.Range(DelayRange.x, DelayRange.y);

		SM.PlayDelaySE (FireSE[UseSENum], Pitch, Delay);

	}



	void CheckAnim () {

		if(Combat == true) {
		
			SetAnim ("Fire");

		}else{

			SetAnim ("Moving");
		}

	}


	void SetAnim (string UseAnim) {

		// Any string other than Fire or Moving leaves the animator unchanged.
		if(UseAnim == "Fire") {

			UnitAnim.SetBool ("Fire", true);
			UnitAnim.SetBool ("Moving", false);

		}else if(UseAnim == "Moving") {
		
			UnitAnim.SetBool ("Fire", false);
			UnitAnim.SetBool ("Moving", true);

		}

	}




	public void LifeScaling () {
		
		// UnitHP 30 of DefaultHP 60 gives 0.5; negative ratios clamp to zero width.
		BarScale = (float)UnitHP / (float)DefaultHP;
		
		if(BarScale < 0) {
		
			LifeBar.transform.localScale = new Vector2(0.0f, LifeBar.transform.localScale.y);

		}else{

			LifeBar.transform.localScale = new Vector2(BarScale, LifeBar.transform.localScale.y);

		}

	
	}


	public void SallyEvent() {
	
		if(OC.Operators[UnitNum].OpeName == "Unitychan") {

			// The integer overload excludes the upper bound, so SallySE becomes 14, 15 or 16.
			SallySE = Random.Range(14, 17);
		}


	}



}

/*
 * Drives one enemy unit that walks left across the screen until it comes within range of the
 * player's front or touches the object named OwnFHQ, then switches its animator to attack. Each
 * frame ContactCheck compares this enemy's slot in PC.EnemysPos with PC.OwnFront and opens or ends
 * combat. OpenCombat and EndCombat keep BM.BattleEnemyNum as the count of enemies in combat by
 * changing it only when the Combat flag flips. Start has to run first, since it records the
 * starting HP for the life bar ratio and reads the stage data for the storm slowdown. The
 * remaining helpers send attacks, effects and sounds through BM, FOM and SM.
 */
using UnityEngine;

using UnityEngine.UI;

public class EnemyController : MonoBehaviour {



	[HideInInspector]
	public int DefaultHP;

	[HideInInspector]
	public int EnemyNumber;

	public enum EmType { Infantory, Vehicle, Aircraft };

	public EmType EnemyType;

	public Image Lifebar;

	[HideInInspector]
	public float MoveX;

	[HideInInspector]
	public float DefaultX;

	public bool Combat;
	public bool BaseAttack;

	public int BreakEff;

	public bool FrontWait;
	public bool Suicide;

	public Transform GasEffPos;

	public Transform FireEffPos;

	[HideInInspector]
	public BattleManager BM;

	[HideInInspector]
	public FieldObjManager FOM;

	[HideInInspector]
	public PositionChecker PC;

	[HideInInspector]
	public SoundManager SM;

	[HideInInspector]
	public DoctrineManager DocM;

	private Animator EmAnim;

	private StageManager StageM;
	private GameManager GM;

	private bool PLContact;
	private float ContactTimer;

	public float CombatRange;

	public int HP = 100;

	public int[] FirePower = new int[3];
	private float BarScale = 1;
	[HideInInspector]
	public float BarDefaultX = 1;

	public float MoveSpeed = 20;

	public int SuicidePower = 200;

	public int[] FireSE = new int[1];
	public Vector2 PitchRange = new Vector2(0.8f, 1.2f);
	public Vector2 DelayRange = new Vector2(0, 0);
	public bool SetRandomBarY = true;


	void Start () {

		// 現在位置を設定

		MoveX = transform.position.x;
		DefaultX = transform.position.x;
		// DefaultHP is taken from the inspector HP here, so LifeScaling measures damage against
		// the starting value.
		DefaultHP = HP;

		EmAnim = GetComponent<Animator>();

		GM = GlobalManager.Singleton.Game;
		StageM = GlobalManager.Singleton.Stage;

		// WeatherCheck reads GM and StageM, so it has to follow the two lookups above.
		WeatherCheck ();



		if(EnemyType == EmType.Infantory) {
		
			Lifebar.color = new Color (0, 1, 0, 0.6f);
		
		}else if(EnemyType == EmType.Vehicle) {
		
			Lifebar.color = new Color(1, 0, 0, 0.6f);

		}else if(EnemyType == EmType.Aircraft) {
		
			Lifebar.color = new Color(0, 0, 1, 0.6f);

		}


		// Raises the bar by a random 0 to 4 steps of 2% of screen height; on a 500-pixel-high
		// screen that is 0 to 40.
		float BarY = Lifebar.rectTransform.localPosition.y + Random.Range(0.0f, 4.0f) * (Screen.height * 0.02f);

		if(SetRandomBarY == true) {
		
			Lifebar.rectTransform.localPosition = new Vector2(Lifebar.transform.localPosition.x, BarY);
		}




	}





	/// <summary>
	/// Combat or a base attack stops movement and updates the life bar; in the other branch Combat
	/// is already false, so the enemy always walks.
	/// </summary>
	void Update () {

		ContactCheck (EnemyNumber);

		if(Combat == true || BaseAttack == true) {
		
			LifeScaling ();

			EmAnim.SetBool("Attack", true);
			EmAnim.SetBool("Moving", false);

		}else if(Combat == false || PLContact == false) {
			
			EnemyMove ();
			
			EmAnim.SetBool("Moving", true);
			EmAnim.SetBool("Attack", false);

		}
		
	}



	/// <summary>
	/// Runs once from Start, so an aircraft's MoveSpeed is halved a single time, for example 20
	/// becomes 10.
	/// </summary>
	void WeatherCheck () {

		if(StageM.Stages[GM.SelectStage].Storm == true) {
		
			if(EnemyType == EmType.Aircraft) {
			
				MoveSpeed *= 0.5f;
			}
		}
		
	}




	public void LifeScaling () {

		// With DefaultHP 100, HP 40 gives a width of 0.4; HP below zero gives a negative ratio,
		// which is clamped to an empty bar.
		BarScale = (float)HP / (float)DefaultHP;
		
		if(BarScale < 0) {
			
			Lifebar.transform.localScale = new Vector2(0.0f, Lifebar.transform.localScale.y);
			
		}else{
			
			Lifebar.transform.localScale = new Vector2(BarScale, Lifebar.transform.localScale.y);
			
		}

	}




	void EnemyMove () {

		// With FrontWait set, the enemy stops once its local x drops below zero.
		if(FrontWait == true) {

			if(transform.localPosition.x < 0) {

				return;

			}
		}
	
		// Speed scales with screen width: at width 1000, MoveSpeed 20 and a 0.02 s frame, MoveX
		// drops by 0.02 × 40 × 20 = 16.
		MoveX -= Time.deltaTime * (Screen.width / 25f) * MoveSpeed;
		transform.position = new Vector2(MoveX, transform.position.y);
	
	}



	void ContactCheck (int EmNum) {

		// Distance from this enemy to the player's front; any value below PC.BattleRange counts as
		// contact.
		CombatRange = PC.EnemysPos[EmNum] - PC.OwnFront;
		
		if(PC.BattleRange > CombatRange) {

			OpenCombat ();
			
			
		}else {

			// While attacking the base, leaving the battle range does not end combat; only leaving
			// the OwnFHQ trigger does.
			if(BaseAttack == true) {
			
				return;
			}
			
			EndCombat ();

		}
	}

	
	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name == "OwnFHQ") {
			
			// A repeated enter is ignored, so combat is opened only once for the base fight.
			if(BaseAttack == true) {
			
				return;
				
			}

			OpenCombat ();
			BaseAttack = true;



		}
	}



	
	void OnTriggerExit2D(Collider2D other)
	{
		if(other.gameObject.name == "OwnFHQ") {
			
			EndCombat ();
			BaseAttack = false;
		}
	}



	
	void OpenCombat () {

		if(Combat == false) {
		
			// Counted only on the transition into combat, matching the single decrement in
			// EndCombat.
			BM.BattleEnemyNum++;

			Combat = true;

		}


	}	






	void OpenAttack () {

		// Passes this enemy's slot and its three FirePower values to BM, then has DocM start its
		// combat correction.
		BM.EnemyAttack (EnemyNumber, FirePower[0], FirePower[1], FirePower[2]);

		DocM.StartCombatCorrection ();
	}



	void AttackEffect (int AtkEff) {
		
		// Scatters the hit effect up to 20 units either side of FireEffPos.
		float Range = Random.Range (-20.0f, 20.0f);

		FOM.PlayEffect (AtkEff, FireEffPos.position.x + Range, FireEffPos.position.y);
	}
	
	
	
	
	void ShotGasEffect (int GasEff) {
		
		FOM.PlayEffect (GasEff, GasEffPos.position.x, GasEffPos.position.y);
		
	}


	void UnitSE (int UseSENum) {

		// Pitch and delay are drawn again on each call; UseSENum selects an entry of FireSE.
		float Pitch = Random.Range(PitchRange.x, PitchRange.y);
		float Delay = Random.Range(DelayRange.x, DelayRange.y);

		SM.PlayDelaySE (FireSE[UseSENum], Pitch, Delay);

	}


	void UnitFixedSE (int UseSENum) {
	
		// Plays the chosen FireSE entry at a fixed 1.0 instead of a random pitch.
		SM.PlaySE (FireSE[UseSENum], 1.0f);
	}




	/// <summary>
	/// Decrements only when Combat is still set, so repeated calls keep BM.BattleEnemyNum in step.
	/// </summary>
	public void EndCombat () {
	
		if(Combat == true) {
		
			BM.BattleEnemyNum--;
			Combat = false;

		}
	
	}



}

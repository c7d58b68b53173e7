/*
 * Runs a capturable tower. SetTower enables it only on stages flagged for it, reads the fire
 * interval and the optional alternate x position, and caches the tower's x. Each frame the fronts
 * from PositionChecker decide control. If enemies are past the tower it becomes Enemy; otherwise,
 * if player units are past it, it becomes Own; otherwise it is Neutral. While controlled, a
 * countdown shows and at zero activates one of two fire objects, chosen by owner. TowerFired, with
 * target 0 or 1, subtracts damage from the player or enemy headquarters HP and re-arms the
 * countdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class TowerController : MonoBehaviour {
	public GameObject TowerObj;                                             // L[uWFNg (GnpXXe[W]s̕
	public Transform SubPoint;                                             // Ԃ TowerObj u )
	public GameObject OccupationTextBase;                                  // Ẳ؂e lZbg (p̉؂ɂ郿}Ă
	public Text OccupationText;                                            // ^[̔\̎substĂ
	public GameObject[] FireObj = new GameObject[2];                       // Ԃ̎菇 mne and TowerPosX ,p B̎
	public GameObject FireCountdown;                                       // Ń^[Ì^C}[Bp̕ \
	private Text FireCountdownText;                                        // Ń^ZbgƗpsĂ邽߂̕B
	public enum tControl{ //̔\^Cv 0È2ӖB
		Own,   //^[
		Enemy, //G
		Neutral//[
	}//_`…𐮗
	public tControl TowerControl = tControl.Neutral; //LׁB 񋭘𑼂p̏_
	private float FireInterval = 10;                                       // ͂̊Ԋu
	private float TowerPosX;                                               // Ē u pϐ́̍swB
	private float FireTimer;                                             // ύX
	/// <summary>
	/// Set when a shot starts; it halts FireCount until TowerFired or a change of control clears
	/// it.
	/// </summary>
	private bool Firing;                                                    // Ăpm[Y̊gpL̈ɏR̂͊̐ݒ\B
	private GameManager GM; 												// p
	private BattleManager BM;
	private FieldObjManager FOM;                                            // FieldObjectɊ֘A͗p
	private PositionChecker PC;                                             // Θp
	private StageManager StageM;
	private SoundManager SM;
	
	void Start(){ 
		BM = GetComponent<BattleManager>();
		PC = GetComponent<PositionChecker>();                                // PositionChecker Çݍ񂾊wbvg
		FOM = GetComponent<FieldObjManager>();
		SM = GlobalManager.Singleton.Sound;
		FireCountdownText = FireCountdown.GetComponent<Text>();
	}
	//Ǝݒ~\bh
	public void SetTower(){//FieldObj . TowerݒŌ֐ĂяoĂѐݒB
		GM = GlobalManager.Singleton.Game;
		StageM = GlobalManager.Singleton.Stage;
		// PI㕝ΏۂlȂ炱̃Npj
		if(StageM.Stages[GM.SelectStage].FlakTower){ //LɂtOĂ
			TowerObj.SetActive(true);  // L[uWFNg
		}else{
			TowerObj.SetActive(false); //obH
			Destroy(this);
		}
		//Xg 10bݒ
		FireInterval = StageM.Stages[GM.SelectStage].TowerFireInterval;
		// Starting the timer full means the first shot comes one whole interval after capture.
		FireTimer = FireInterval;
		//Xg pĂꍇOX 
		if(StageM.Stages[GM.SelectStage].UseTowerSubPoint){
			TowerObj.transform.position = new Vector3(SubPoint.position.x,TowerObj.transform.position.y,TowerObj.transform.position.z);
		}
		// Cached once, so later moves of TowerObj do not shift the capture line.
		TowerPosX = TowerObj.transform.position.x; //TowerObjɂָX̃Tc邽߁B
	}
	void Update(){
		FrontLineCheck(); //z - - Ē
		FireCount(); //obẃ^C}[{̃CxgpB
	}
	//͂̔
	void FrontLineCheck(){
		// _`p
		if(PC.EmFront < TowerPosX){//G͂̂Ă -- TowerController . TowerPosX Ē
			//Z[tBbN" "@÷芷ĂꍇɃofbNB
			if(TowerControl != tControl.Enemy){
				// The enemy check comes first, so it wins when both fronts pass the tower. This
				// block runs only on a change of owner, so the sound, banner and countdown reset
				// happen once per capture.
				TowerControl = tControl.Enemy; //ăL[Wfعp
				// Deactivating before activating makes the banner re-enable even if it was already
				// showing.
				OccupationTextBase.SetActive(false); //XNvg
				OccupationText.color = new Color(255,0,0,255); //j
				OccupationTextBase.SetActive(true); //XNvg
				SM.PlaySE(71,0.8f);
				FireCountdown.SetActive(true);//Yp^C}[ς\
				FireTimer = FireInterval;
				Firing = false;
			}
		}else if(PC.OwnFront > TowerPosX){//^[͂̂Ă
			//Z[tBbN" "@÷芷ĂꍇɃofbNB
			if(TowerControl != tControl.Own){
				TowerControl = tControl.Own;
				OccupationTextBase.SetActive(false);
				OccupationText.color = new Color(0,255,0,255);
				OccupationTextBase.SetActive(true);
				SM.PlaySE(71,1);
				FireCountdown.SetActive(true);
				FireTimer = FireInterval;
				Firing = false;
			}
		}else{
			//Z[tBbN" "@÷芷ĂꍇɃofbNB
			TowerControl = tControl.Neutral;
			// Neutral when neither front passes the tower: e.g. with the tower at x = 500, EmFront
			// 700 and OwnFront 300 give Neutral, hiding both fire objects and the countdown.
			FireObj[0].SetActive(false);
			FireObj[1].SetActive(false);
			FireCountdown.SetActive(false);//^C}[
			FireTimer = FireInterval;
			Firing = false;
		}
	}
	//f
	public void TowerFired(int Target){
		// Random.Range with int arguments excludes the upper bound, so a base of 1000 gives damage
		// from 800 to 1199.
		int Damage = StageM.Stages[GM.SelectStage].TowerFire + Random.Range(-200,200);
		// HPpĂԍĂ_[
		if(Target == 0){//^[E
			BM.OwnFHQ_HP -= Damage;
			FOM.DamageNum(Damage,FOM.OwnSpawn.position.x,FOM.OwnSpawn.position.y,0);
			FOM.PlayEffect(1,FOM.OwnSpawn.position.x,FOM.OwnSpawn.position.y);
		}
		if(Target == 1){//GjˁE
			BM.EmFHQ_HP -= Damage;
			FOM.DamageNum(Damage,FOM.EmSpawn.position.x,FOM.EmSpawn.position.y,0);
			FOM.PlayEffect(1,FOM.EmSpawn.position.x,FOM.EmSpawn.position.y);
			//PI㕝qO Ȃ̂ŃXRAȂB
		}
		// Clearing Firing lets FireCount run the next countdown, and FinishCheck is called after
		// the headquarters HP has changed.
		Firing = false;//ςgpătOɏBB
		BM.FinishCheck();
	}
	void FireCount(){
		// No countdown while neutral or while a started shot has not yet been applied.
		if(TowerControl == tControl.Neutral || Firing) return;
		FireTimer -= Time.deltaTime;
		//pСȂbg\
		if(FireTimer > 0){
			// The cast truncates, so 3.7 seconds left displays as 3.
			FireCountdownText.text = ((int)FireTimer).ToString();
		}else{
			FireCountdownText.text = "FIRE";
		}
		//Xg10bˁBtOp
		if(FireTimer <= 0){
			if(TowerControl == tControl.Enemy){
				// Toggled off then on so a fire object that is still active is re-enabled for each
				// shot.
				FireObj[0].SetActive(false);//ЂǂAObW邽߂Ŏ̂B
				FireObj[0].SetActive(true);
			}
			if(TowerControl == tControl.Own){//PI㕝pĂƂWamB
				FireObj[1].SetActive(false);
				FireObj[1].SetActive(true);
			}
			FireTimer = FireInterval;
			Firing = true;
		}
	}
}

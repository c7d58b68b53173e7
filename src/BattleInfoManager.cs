/*
 * Drives the battle HUD: a detail popup for a chosen operator, two headquarters life bars and five
 * per-operator HP labels. Start caches sibling components and the bars' initial x scales, and the
 * bar scaling in Update measures against those cached scales. Each frame, Update moves the
 * headquarters bars toward BattleManager's HP ratios and counts the displayed operator HP down
 * toward values pushed in through SetCurrentHP. DownInput and UpInput open and close the popup,
 * and SetCenterRing toggles an animator flag by fire count.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoManager : MonoBehaviour {

	public GameObject DocHelpWindow;
	public Text NameText;
	public Text[] DocHelpText=new Text[2];
	public Text[] FireText=new Text[3];
	public GameObject[] TypeIcon=new GameObject[3];
	public Image[] FHQLifeBar=new Image[2];
	public GameObject[] CurrentHPObj=new GameObject[5];
	public Text[] CurrentHPText=new Text[5];
	public int[] OpesCurrentHP=new int[5];
	public int[] OpesCurrentShowHP=new int[5];
	public Animator CenterRing;

	private OperatorChecker OC;
	private FieldObjManager FOM;
	private BattleManager BM;

	private float OwnFHQ_DefaultX;
	private float EmFHQ_DefaultX;
	private float OwnFHQ_ShowGaugeX;
	private float EmFHQ_ShowGaugeX;

	// Use this for initialization
	void Start () {
		OC=GetComponent<OperatorChecker>();
		FOM=GetComponent<FieldObjManager>();
		BM=GetComponent<BattleManager>();
		OwnFHQ_DefaultX=FHQLifeBar[0].transform.localScale.x;
		EmFHQ_DefaultX=FHQLifeBar[1].transform.localScale.x;
		OwnFHQ_ShowGaugeX=OwnFHQ_DefaultX;
		EmFHQ_ShowGaugeX=EmFHQ_DefaultX;
	}
	
	// Update is called once per frame
	void Update () {
		FHQ_GaugeUpdate ();
		CurrentHP_Update ();
	}

	/// <summary>
	/// Fills the popup from the operator at index OpeNum, which is used unchecked in both
	/// OC.Operators and FOM.UC; only the icon matching the operator type is switched on here, and
	/// UpInput clears all of them.
	/// </summary>
	public void DownInput (int OpeNum){
		DocHelpWindow.SetActive (true);
		DocHelpText [0].text = OC.Operators [OpeNum].BDocText;
		DocHelpText [1].text = OC.Operators [OpeNum].LDocText;
		DocHelpText [2].text = OC.Operators [OpeNum].HP.ToString ();
		DocHelpText [3].text = OC.Operators [OpeNum].Logistics.ToString ();
		NameText.text = OC.Operators[OpeNum].JPName;
		switch (OC.Operators[OpeNum]. OperatorType){
		case OperatorState.OprType.Infantry:
			TypeIcon [0].SetActive (true);
			break;
		case OperatorState.OprType.Vehicle:
			TypeIcon [1].SetActive (true);
			break;
		case OperatorState.OprType.Aircraft:
			TypeIcon [2].SetActive (true);
			break;
		}
		// One fire-power value per FireText label, so each FOM.UC entry needs at least
		// FireText.Length values.
		for (int i = 0; i < FireText.Length; i++) {
			FireText [i].text = FOM.UC [OpeNum].FirePower [i].ToString ();
		}
	}
		
	public void UpInput (){
		DocHelpWindow.SetActive (false);
		for (int i = 0; i < TypeIcon.Length; i++) {
			TypeIcon [i].SetActive (false);
		}
	}

	void FHQ_GaugeUpdate (){
		// The target width is the HP fraction of the original scale: with 50 of 100 HP and a
		// default x of 2, the target is 1.
		float MyOwnFHQ_X = (float)BM.OwnFHQ_HP / (float)BM.OwnFHQ_DefaultHP * OwnFHQ_DefaultX;
		float MyEmFHQ_X = (float)BM.EmFHQ_HP / (float)BM.EmFHQ_DefaultHP * EmFHQ_DefaultX;
		// The shown bar shrinks at 0.75 scale units per second and is never raised in this branch.
		if (OwnFHQ_ShowGaugeX > MyOwnFHQ_X && OwnFHQ_ShowGaugeX >= 0f) {
			OwnFHQ_ShowGaugeX -= Time.deltaTime * 0.75f;
		}
		if (EmFHQ_ShowGaugeX < MyEmFHQ_X && EmFHQ_ShowGaugeX <= 0f) {
			EmFHQ_ShowGaugeX += Time.deltaTime * 0.75f;
		}
		FHQLifeBar[0].transform.localScale=new Vector2(OwnFHQ_ShowGaugeX,FHQLifeBar[0].transform.localScale.y);
		FHQLifeBar[1].transform.localScale=new Vector2(EmFHQ_ShowGaugeX,FHQLifeBar[1].transform.localScale.y);
	}

	void CurrentHP_Update(){
		for (int i = 0; i < OpesCurrentHP.Length; i++) {
			// The label only counts down, at about 75 HP per second; the int cast truncates, so
			// each frame lowers the shown value by at least one point and it can land below the
			// target.
			if (OpesCurrentHP [i] < OpesCurrentShowHP [i]) {
				OpesCurrentShowHP [i] = (int)(OpesCurrentShowHP [i] - Time.deltaTime * 75f);
				CurrentHPText [i].text = "HP" + OpesCurrentShowHP [i].ToString ();
			}
		}
	}

	/// <summary>
	/// Stores the real HP; the shown value is left for CurrentHP_Update to animate down, except at
	/// full HP, where it snaps straight to the maximum.
	/// </summary>
	public void SetCurrentHP (int OpesNum,int CurrentHP){
		OpesCurrentHP [OpesNum] = CurrentHP;
		if (CurrentHP == OC.Operators [OpesNum].HP) {
			OpesCurrentShowHP [OpesNum] = OC.Operators [OpesNum].HP;
		}
		// Label colour by remaining fraction: 30 of 100 HP gives 0.3, which falls in the middle
		// band.
		float MyHPRate = (float)CurrentHP / (float)OC.Operators [OpesNum].HP;
		if (MyHPRate >= 0.5f) {
			CurrentHPText [OpesNum].color = new Color (255f, 255f, 255f, 255f);
		}else if (MyHPRate < 0.5f && MyHPRate>0.15f) {
			CurrentHPText [OpesNum].color = new Color (255f, 255f, 0f, 255f);
		}else if (MyHPRate <= 0.15f) {
			CurrentHPText [OpesNum].color = new Color (255f, 0f, 0f, 255f);
		}
		CurrentHPText [OpesNum].text = "HP" + OpesCurrentShowHP [OpesNum].ToString ();
	}

	/// <summary>
	/// Any nonzero fire count opens the ring and zero closes it.
	/// </summary>
	public void SetCenterRing (int AllFireNum){
		if (AllFireNum == 0) {
			CenterRing.SetBool ("Open", false);
		} else {
			CenterRing.SetBool ("Open", true);
		}
	}
}

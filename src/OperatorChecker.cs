/*
 * Builds the five-slot squad for a battle from the team chosen in the global data. It copies each
 * operator's type, cost and logistics value into parallel arrays, and spawns their battle images
 * under OpeCanvas. Every slot starts in the Logistics state. Each frame TotalLogistics is summed
 * again from the slots still in that state and written to the battle UI. Start uses the
 * BattleManager on the same object for the cost and total texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class OperatorChecker : MonoBehaviour {
	public enum OprType{
		Infantry,
		Vehicle,
		Aircraft
	}
	public enum Act{
		//Ԃ
		Logistics, //i
		Combat,    //퓬
		Moving,    //
		Retreat,   //P
		Defeated,  //j
		Stunned    //Hj
	}
	public Act[] Activate = new Act[5];                     // Ԃpӂs邩qI
	public OprType[] OperatorType = new OprType[5];                     // UjÂԍ^Cv
	public float[] OrtLogistics = new float[5];                         // pӂ̖Ԃo
    public int[] Cost = new int[5];
	public float TotalLogistics;
	public OperatorState[] Operators = new OperatorState[5]; //pӂ̍\τm[h
	public Transform OpeCanvas; //pӖhEW@B
	public Transform[] OpeImagePos = new Transform[5]; //pӖhEW@Ăԍ̈ʒu
	private FieldObjManager FOM;                                                  // FOM.cs (̃NXzɃANZX
	private BattleManager BM;                                                     // BM qOԍꍇA͂̃NXyɁB
	private DataManager DM;
	private OperatorManager OM;
	void Start(){
		DM = GlobalManager.Singleton.Data;
		OM = GlobalManager.Singleton.Ope;
		BM = GetComponent<BattleManager>(); 										// OԍƂꍇq
		SetTeam();                                                                    // ԍݒ
		SetStartAct();                                                                // NĂ ԂݒB

		LogisticsUpdate();
	}
	void Update(){
		LogisticsUpdate();
	}
	void SetStartAct(){
		for(int i = 0;i < Activate.Length;i++){
			Activate[i] = Act.Logistics;                                               // qI⍀pӊۂ̎p?
		}
	}
	void SetTeam(){
		for(int i = 0;i < Operators.Length;i++){
			// Each team array holds indices into OM.OpeList, so slot i takes the operator whose
			// list index is stored at position i of the selected team.
			if(DM.SelectTeam == 0){
				Operators[i] = OM.OpeList[DM.Team0[i]];
			}else if(DM.SelectTeam == 1){
				Operators[i] = OM.OpeList[DM.Team1[i]];
			}else if(DM.SelectTeam == 2){
				Operators[i] = OM.OpeList[DM.Team2[i]];
			}else if(DM.SelectTeam == 3){
				Operators[i] = OM.OpeList[DM.Team3[i]];
			}else if(DM.SelectTeam == 4){
				Operators[i] = OM.OpeList[DM.Team4[i]];
			}
		}

		for(int i = 0;i < Operators.Length;i++){
			OperatorType[i] = (OprType)Operators[i].OperatorType;
			Cost[i] = Operators[i].Cost;
			OrtLogistics[i] = Operators[i].Logistics;
			// Costs are written straight into the BattleManager's per-slot texts, so CostNums
			// needs at least as many entries as Operators.
			BM.CostNums[i].text = Operators[i].Cost.ToString();
		}
		GameObject[] BImage = new GameObject[OpeImagePos.Length];
		for(int i = 0;i < OpeImagePos.Length;i++){
			// One image is created per OpeImagePos entry, taken from the operator in the same
			// slot.
			BImage[i] = Instantiate(Operators[i].BattleImage);
			BImage[i].transform.parent = OpeCanvas; //PX؂
			BImage[i].transform.position = new Vector2(OpeImagePos[i].position.x,OpeImagePos[i].position.y);
			BImage[i].transform.localScale = new Vector2(3,5);
		}
	}
	void LogisticsUpdate(){
		// Reset before summing so the total reflects only the current states; e.g. values 3, 5, 2
		// with slot 1 in Combat give 3 + 2 = 5.
		TotalLogistics = 0;//[v
		for(int i = 0;i < Activate.Length;i++){
			if(Activate[i] == Act.Logistics){ //܂B
				TotalLogistics += OrtLogistics[i];
			}
		}
		BM.IngameNums[1].text = TotalLogistics.ToString();
	}
}

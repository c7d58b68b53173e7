/*
 * Each frame records the x positions of all player units and enemies and flags whether each side
 * has any active object. It keeps the furthest-right player x as OwnFront and the leftmost enemy x
 * as EmFront. FieldObjManager allocates the arrays and fills in the transforms.
 */
using UnityEngine;

public class PositionChecker : MonoBehaviour {
	[HideInInspector] public float[] UnitsPos;
	[HideInInspector] public float[] EnemysPos;
	public float EmFront = 999999;
	public float OwnFront;
	public float BattleRange;
	[HideInInspector] public Transform[] UnitsTrans;
	[HideInInspector] public Transform[] EnemysTrans;
	public bool UnitActs; //Ă̂pӂ߂B
	public bool EmActs;
	private FieldObjManager FOM;

	void Start(){
		FOM = GetComponent<FieldObjManager>(); //FOMvKgK˂
		BattleRange = Screen.width * 0.15f;
	}

	void Update(){
		UpdatePos();
	}
	void UpdatePos(){
		//Ԃpӂsĉ߂
		UnitActs = ActivateCheck(0);
		EmActs = ActivateCheck(1);
		for(int i = 0;i < UnitsPos.Length;i++){
			UnitsPos[i] = UnitsTrans[i].position.x; //pv ꎝo܂
		}
		// Starting at 0 means OwnFront stays at 0 even when every unit is left of x = 0.
		OwnFront = 0;
		for(int i = 0;i < UnitsPos.Length;i++){
			if(OwnFront <= UnitsPos[i]) OwnFront = UnitsPos[i];
		}

		for(int i = 0;i < EnemysPos.Length;i++){
			EnemysPos[i] = EnemysTrans[i].position.x; //GjpǗv ꎝo܂
		}
		EmFront = 999999; //Għʒu[ł o܂B
		for(int i = 0;i < EnemysPos.Length;i++){
			if(EmFront >= EnemysPos[i]) EmFront = EnemysPos[i];
		}
		// With no active object on a side, that front is pushed to a far sentinel, so a comparison
		// such as TowerController's never counts that side as past a point.
		if(!EmActs) EmFront = 999999;
		if(!UnitActs) OwnFront = -999999;
	}
	bool ActivateCheck(int SideNum){
		bool Acting = false;
		if(SideNum == 0){
			for(int i = 0;i < FOM.UnitChara.Length;i++){
				if(FOM.UnitChara[i].activeSelf){
					Acting = true; //^[qIUj锺Ɍ܂B
				}
			}
		}
		if(SideNum == 1){
			for(int i = 0;i < FOM.EnemyChara.Length;i++){
				if(FOM.EnemyChara[i].activeSelf){
					Acting = true; //Gjɓ܂B
				}
			}
		}
		return Acting;
	}
}

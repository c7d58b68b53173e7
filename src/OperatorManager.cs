/*
 * Creates one child instance of each Operator prefab in Awake and keeps its OperatorState in
 * OpeList. The update methods then recalculate every operator, either normally or at a forced
 * debug level.
 */
using UnityEngine;

public class OperatorManager : MonoBehaviour {
	[HideInInspector]
	public OperatorState[] OpeList;
	public GameObject[] Operator;

	private GameObject[] ObjOperator;

	void Awake () {
		ObjOperator = new GameObject[Operator.Length];
		OpeList = new OperatorState[Operator.Length];
		
		//各オペレーターの情報を取得
		for (int i = 0;i < OpeList.Length;i++) {
			ObjOperator[i] = Instantiate(Operator[i]);
			ObjOperator[i].transform.parent = gameObject.transform;
			OpeList[i] = ObjOperator[i].GetComponent<OperatorState>();
			// OperatorNumber equals the index that RecRuitManager uses for both OpeList and
			// DataManager.GetOpeList.
			OpeList[i].OperatorNumber = i;
		}
	}
	
	//レアリティで変動する値を計算し格納する
	public void UpdateOperatorState () {
		for (int i = 0; i < OpeList.Length; i++) {
			OpeList [i].OpeStateUpdate ();
		}
	}
	
	public void DebugUpdateLevel (int FixedLevel) {
		for (int i = 0; i < OpeList.Length; i++) {
			OpeList [i].DebugLevel = FixedLevel;
			OpeList [i].UseDebugLevel = true;
			OpeList [i].OpeStateUpdate ();
		}
	}
}

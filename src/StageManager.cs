/*
 * Instantiates each StageSet prefab as a child in Awake and keeps its StageSetting in Stages at
 * the same index.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {
	[HideInInspector]
	public StageSetting[] Stages;
	public GameObject[] StageSet;
	
	void Awake () {
		Stages = new StageSetting[StageSet.Length];
		
		//各ステージの情報を更新
		for (int i = 0;i < StageSet.Length;i++) {
			GameObject ObjStage = Instantiate (StageSet[i]);
			ObjStage.transform.parent = gameObject.transform;
			Stages [i] = ObjStage.GetComponent<StageSetting>();
		}
	}
}

/*
 * Holds enemy prefabs, a list of integer lists and an HP array, all set in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class EmList {

	public List<int> EmLists = new List<int>();
}


public class StageEnemyList : MonoBehaviour {

	public GameObject[] EnemyUnit;

	[SerializeField]
	public List<EmList> EnemysList = new List<EmList>();

	public int[] StageEmPostHP;

}

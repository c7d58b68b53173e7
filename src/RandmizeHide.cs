/*
 * At Start, hides its object with a 1 in HideRate chance. A HideRate of 1 never hides it.
 */
using UnityEngine;

public class RandmizeHide : MonoBehaviour {
	public int HideRate = 10;

	void Start () {
		int Randomize = Random.Range (0, HideRate);
		if (Randomize == 1) {
			gameObject.SetActive(false);
		}
	}
}

using UnityEngine;

public class GearUI_Info : MonoBehaviour {
	public Transform[] GearImage = new Transform[2];
	float[] RotZ = new float[2];
	
	private OperatorChecker OC;
	// Use this for initialization
	void Start () {
		OC = GetComponent<OperatorChecker>();
	}
	
	// Update is called once per frame
	void Update () {
		// Gear speed is proportional to the logistics total; the second gear turns twice as fast,
		// clockwise because the angle decreases.
		RotZ[0] -= (Time.deltaTime*(OC.TotalLogistics*0.05f));
		RotZ[1] -= (Time.deltaTime*(OC.TotalLogistics*0.1f));
		GearImage[0].eulerAngles = new Vector3(0,0,RotZ[0]);
		GearImage[1].eulerAngles = new Vector3(0,0,RotZ[1]);
	}
}

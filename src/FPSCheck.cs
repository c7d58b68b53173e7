using UnityEngine;
using UnityEngine.UI;
public class FPSCheck : MonoBehaviour {
	Text FPSText;
	// Use this for initialization
	void Start () {
		FPSText = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Shows the instant rate of one frame, not an average.
		float FPS = 1/Time.deltaTime;
		FPSText.text = FPS.ToString();
	}
}

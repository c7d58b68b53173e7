using UnityEngine;

using UnityEngine.UI;

public class ObjPositionChecker : MonoBehaviour {

    public Transform Target;
    
    Text UITex;

	// Use this for initialization
	void Start () {
        UITex = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
        // The text shows Target's world y every frame; while Target is null the last value stays.
        if (Target != null)
        { UITex.text = Target.transform.position.y.ToString(); }
	}
}

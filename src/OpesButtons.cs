/*
 * Collects the child objects named OpeButton0, OpeButton1 and so on into OperatorButton, one per
 * child, in index order.
 */
using UnityEngine;

public class OpesButtons : MonoBehaviour {

    public GameObject[] OperatorButton;
    OperatorManager OM;

	// Use this for initialization
	void Start () {

        int ButtonCounter = transform.childCount;

        OM = GlobalManager.Singleton.Ope;

        OperatorButton = new GameObject[OM.Operator.Length];

        for (int i = 0; i < ButtonCounter; i++)
        { OperatorButton[i] = transform.FindChild("OpeButton" + i).gameObject; }
	
	}
}

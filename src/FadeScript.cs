/*
 * Lets the fade animation trigger SceneManager's pending scene load.
 */
using UnityEngine;

public class FadeScript : MonoBehaviour {

	public SceneManager Scene;


	//アニメーションの最後に配置し、任意のタイミングでシーンを再生
	void LoadScene () {
		Scene.LoadLevel ();
	}
}

/*
 * Changes scenes in two steps. ChangeScene records the target, resets timeScale, refreshes
 * operator stats and starts the fade-out. The fade animation later calls LoadLevel. About one
 * second after that, Update clears FadeOut.
 */
using UnityEngine;

public class SceneManager : MonoBehaviour {
	public string[] SceneName;
	[HideInInspector]
	public bool Changing;

	private int LoadingNum;
	private Animator FadeAnim;
	private OperatorManager OM;

	private float Timer;

	void Start () {
		FadeAnim = GlobalManager.Singleton.FadeAnim;
		OM = GlobalManager.Singleton.Ope;
	}

	// Update is called once per frame
	void Update () {
		ChangeTimer ();
	}

	public void ChangeScene (int SceneNum) {
		LoadingNum = SceneNum;
		Time.timeScale = 1;
		OM.UpdateOperatorState();
		FadeAnim.SetBool ("FadeOut", true);
	}

	public void LoadLevel () {
		// Uses the index stored by the last ChangeScene call.
		Application.LoadLevel (SceneName [LoadingNum]);
		Changing = true;
	}

	private void ChangeTimer () {
		//シーン遷移後しばらくしたらアニメーションをStayに切り替える
		if (Changing) {
			Timer += Time.deltaTime;
			if (Timer > 1.0f) {
				Timer = 0.0f;
				Changing = false;
				FadeAnim.SetBool ("FadeOut", false);
			}	
		}
	}
}

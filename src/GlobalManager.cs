/*
 * Keeps one persistent hub object whose fields hand the managers to every other script through the
 * static Singleton. The first instance to be enabled claims Singleton.
 */
using UnityEngine;

public class GlobalManager : MonoBehaviour {

	public static GlobalManager Singleton;

	public OperatorManager Ope;
	public DataManager Data;
	public SceneManager Scene;
	public GameManager Game;
	public Animator FadeAnim;
	
	public StageManager Stage;
	public SoundManager Sound;

	public void OnEnable () {
		if (Singleton == null) {
			Singleton = this;
		}
	}

	void Awake(){
		//他のオブジェクトを検索
		GameObject[] Globals = GameObject.FindGameObjectsWithTag ("GlobalManager");
		
		//他のオブジェクトが存在した場合は、このオブジェクト自身を消す
		if (Globals.Length > 1) {
			// Destroy takes effect only at the end of the frame, so the rest of Awake still runs
			// on a duplicate that is being removed.
			Destroy(this.gameObject);
		}
		
		//シーンが遷移しても削除しないためのオプション
		DontDestroyOnLoad(this.gameObject);
		
		//もし存在しなければ自身を削除する
		if (GameObject.Find("GlobalManager")== null) {
			Destroy(this.gameObject);
		}

		//FPSリミット
		Application.targetFrameRate = 40;
	}
}

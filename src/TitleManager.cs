using UnityEngine;

/// <summary>
/// Starts the title BGM and routes the start button: with no overall progress it opens event 0 in
/// scene 3, otherwise scene 0.
/// </summary>
public class TitleManager : MonoBehaviour {

    SceneManager SceneM;
    SoundManager SM;
    DataManager DM;
    GameManager GM;

    bool Changed;

    public int[] SetSE;





	// Use this for initialization
	void Start () {
        SceneM = GlobalManager.Singleton.Scene;
        SM = GlobalManager.Singleton.Sound;
        DM = GlobalManager.Singleton.Data;
        GM = GlobalManager.Singleton.Game;

        SM.SetBGM(1);
	}
	

    //スタート
    public void GameStart()
    {
        // Changed blocks repeated presses from requesting a second scene change.
        if (Changed) { return; }

        //全体進行度がゼロの場合はイベントに移動
        if(DM.AllProgression == 0)
        { GM.SelectEventScene = 0; SceneM.ChangeScene(3); }
        else
        { SceneM.ChangeScene(0); }

        Changed = true;
    }


    /// <summary>
    /// UseSE indexes SetSE, mapping a local slot to a global sound number.
    /// </summary>
    public void EventSE(int UseSE)
    { SM.PlaySE(SetSE[UseSE],1f); }
}

/*
 * At Start, selects track UseStartBGM on the global SoundManager and plays it only if DM.UseBGM is
 * on, so the track is set even when music is off.
 */
using UnityEngine;

public class StartBGM : MonoBehaviour {

    public int UseStartBGM;
    SoundManager SM;
    DataManager DM;
    // Use this for initialization
    void Start () {
        SM = GlobalManager.Singleton.Sound;
        DM = GlobalManager.Singleton.Data;
        SetStartBGM();
	}

    void SetStartBGM()
    {
        SM.SetBGM(UseStartBGM);
        if (DM.UseBGM)
        {
            SM.PlayBGM();
        }
    }
}

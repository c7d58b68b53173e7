using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks one event to play in this scene. Every EventSet gets a back-reference to this manager and
/// is deactivated, then only the debug index or GameManager's SelectEventScene entry is activated.
/// It also shows the operator-joined banner.
/// </summary>
public class EventManager : MonoBehaviour {

    public GameObject[] EventSets;

    public bool UseDebug;
    public int EventDebugNum;

    public Text GetText;


    OperatorManager OM;
    GameManager GM;
    SoundManager SM;

    Animator GetTextAnim;

	// Use this for initialization
	void Start () {
        OM = GlobalManager.Singleton.Ope;
        GM = GlobalManager.Singleton.Game;
        SM = GlobalManager.Singleton.Sound;

        GetTextAnim = GetComponent<Animator>();

        //EventSetsの中にあるEventControllerにEMを入れていく
        for (int i = 0; i < EventSets.Length; i++)
        {
            if (EventSets[i] != null)
            {
                EventSets[i].GetComponent<EventController>().EM = this;
                EventSets[i].SetActive(false);        
            }
        }

        if(UseDebug)
        {
            EventSets[EventDebugNum].SetActive(true);
        }
        else if(!UseDebug)
        {
            EventSets[GM.SelectEventScene].SetActive(true);
        }

	}


    public void PlayGetOpeInfo(int OpeNum)
    {
        GetTextAnim.SetTrigger("GetOpe");
        SM.PlaySE(57,1f);

        // Appends a fixed Japanese phrase meaning "has joined the team" to the operator's JPName.
        GetText.text = OM.OpeList[OpeNum].JPName + "が仲間になった！";
    }


}

/*
 * Plays a comma-separated scenario text as subtitles, moving a name plate and switching music and
 * sound along the way. Entries tagged @left or @right set the plate's direction, #: entries become
 * the speaker name, and @end hands control to the Animator; each tag entry is consumed so that the
 * next plain entry is shown. NextText only advances while Reception is true, which EndMovie sets
 * and @end clears.
 */
using UnityEngine;
using UnityEngine.UI;

public class EventController : MonoBehaviour
{
    public TextAsset Scenario;
    public Text[] Subtitle = new Text[2];

    public GameObject UISet;

    public Animator EventAnim;

    private int NameVector = -1;
    public Transform[] Names = new Transform[3];
    float NameMoveSpeed = 3f;

    private bool NameLeft;

    public int StartBGM;

    SceneManager SceneM;
    SoundManager SM;
    DataManager DM;

    public bool Reception;

    public string[] SubInfo;
    public int TextStep;

    [HideInInspector]
    public EventManager EM;

    // Use this for initialization
    void Start()
    {
        SceneM = GlobalManager.Singleton.Scene;
        SM =    GlobalManager.Singleton.Sound;
        DM =    GlobalManager.Singleton.Data;

        SetSubtitles();
        Subtitle[1].text = string.Empty;
       
        SetNameMove();
        ChangeName(); //配列内に名前がある場合は、入れ替えとステップを飛ばす

        UpdateText(SubInfo[TextStep]);
        SM.SetBGM(StartBGM);
    }

    void Update() {
        NameMoving();
    }

    //テキスト進行
    public void NextText()
    { if (!Reception) { return; } SetText(); }

    //動画が終了したら次の進行を受けるように
    public void EndMovie() { Reception = true; }

    //動画が始まる前のスキップ
    public void EventSkip() { ExitEvent(); }

    //スキップ
    public void ExitEvent()
    {
        if(DM.AllProgression == 0)
        {
            // Finishing or skipping the first event records progress, so TitleManager's GameStart
            // stops routing to this event.
            DM.AllProgression++;
            DM.DataSave();
        }

        SceneM.ChangeScene(0);
    }

    //シナリオを作る
    void SetSubtitles()
    {
        SubInfo = Scenario.text.Split(','); //文(Subtitles)を”,”で分割する

        // TrimStart on the entries after the first drops spaces or line breaks that follow each
        // comma.
        for (int i = 1; i < SubInfo.Length; i++)
        {
            SubInfo[i] = SubInfo[i].TrimStart();
        }
    }

    //テキスト設定
    void SetText()
    {
        if (TextStep < SubInfo.Length - 1)
        { TextStep++; }

        // Order matters: a @left or @right entry is skipped first, then a following #: entry. For
        // "@left, #:Guide, Hello" at step 0, the step becomes 1, then 2, and "Hello" is shown with
        // "Guide" as the name.
        SetNameMove();
        ChangeName(); //配列内に名前がある場合は、入れ替えとステップを飛ばす

        bool End = SubInfo[TextStep].Contains("@end");

        if (End)
        {
            Subtitle[1].text = string.Empty;
            UISet.SetActive(false);

            Reception = false;
            // Reception stays false until EndMovie is called, so NextText calls during the
            // following animation are ignored.
            EventAnim.SetTrigger("NextStep");
        }
        else
        { UpdateText(SubInfo[TextStep]); }
    }

    //名前を更新する
    void ChangeName()
    {
        bool Name = SubInfo[TextStep].Contains("#:");

        if(Name)
        {
            SubInfo[TextStep] = SubInfo[TextStep].Replace("#:",string.Empty);
            Subtitle[1].text = SubInfo[TextStep];

            TextStep++; //次へ
        }
    }


    //テキストを変更する処理
    void UpdateText(string SubtitleText)
    {
        Subtitle[0].text = SubtitleText;
    }

    public void EventSE(int SENum)
    { SM.PlaySE(SENum,1f); }

    public void EventBGM(int BGMNum)
    { SM.SetBGM(BGMNum); }

    //Name移動
    void SetNameMove()
    {
        NameLeft = SubInfo[TextStep].Contains("@left");
        bool NameRight = SubInfo[TextStep].Contains("@right");

        if (NameLeft) { TextStep++; NameVector = -1; }
        if (NameRight) { TextStep++; NameVector = 1; }
    }

    //名前移動
    void NameMoving()
    {
        float NameX;

        Vector3 NamePos = Names[0].position; //NamesのPositionを取る

        NameX = NamePos.x; //NamesのPositionのXを取る

        if (NameVector == -1)
        {
            //イベント名を移動する
            NameX = Mathf.Lerp(NameX, Names[1].position.x, Time.deltaTime * NameMoveSpeed);
            // Lerp with factor deltaTime * 3 eases the plate toward its target, closing about 3%
            // of the remaining gap per frame at 100 fps; y is always taken from Names[1].
            Names[0].position = new Vector2(NameX, Names[1].position.y);
        }

        if (NameVector == 1)
        {
            NameX = Mathf.Lerp(NameX, Names[2].position.x, Time.deltaTime * NameMoveSpeed);
            Names[0].position = new Vector2(NameX, Names[1].position.y);
        }
    }

  

    //オペレータ情報プレハブ
    void GetOpeInfo(int GetNum)
    {
        // The operator is granted, saved and announced only when its count is zero; a nonzero
        // count leaves everything untouched.
        if(DM.GetOpeList[GetNum] == 0)
        {
            DM.GetOpeList[GetNum]++;
            DM.DataSave();
            EM.PlayGetOpeInfo(GetNum);
        }
    }
}

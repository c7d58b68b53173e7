/*
 * Runs the main menu: it switches the base canvases and chapter panels, builds the operator
 * buttons for the organize screen, edits and saves five-member teams, and wraps the rewarded-ad
 * recruit flow. Start gets the shared managers from GlobalManager.Singleton and from sibling
 * components, instantiates the small list buttons and the large team buttons, and then shows the
 * canvas chosen by GM.SelectStage. Team editing keeps two parallel five-slot arrays:
 * SettingTeamBtn holds the placed large buttons, with null for an empty slot, and CurrentMember
 * holds operator indices, with -1 for an empty slot. CurrentMember is copied into the DM array for
 * DM.SelectTeam only once all five slots are filled. SceneChanging is set when StartBattle begins
 * a transition, and from then on the menu and stage handlers return early; Recruiting blocks tab
 * switching while the ad is pending.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour {

    //BaseCanvasを管理するゲームオブジェクト配列
    public GameObject MainmenuCanvas;
    public GameObject BattleUICanvas;
    public GameObject RedPaperCanvas;

    //BaseCanvasを管理するゲームオブジェクト配列
    public GameObject[] BaseCanvas = new GameObject[4];
    /// <summary>
    /// One panel per chapter; only the panel at GM.SelectChapter or at the last chosen chapter is
    /// left active.
    /// </summary>
    public GameObject[] ChapterSet = new GameObject[5];

    //プレイヤー指揮官の管理に関するゲームオブジェクトとテキスト配列
    public GameObject AggressorButton;
    /// <summary>
    /// Difficulty tabs toggled by SwitchAggressorLevel. The choice is kept in GM.SelectAggressorTab
    /// and reapplied by SetAggressor at Start.
    /// </summary>
    public GameObject[] AggressorLevel = new GameObject[2];
    /// <summary>
    /// Index 0 is the organize panel and index 1 is the operator detail panel opened by a long
    /// press; the handlers show one and hide the other.
    /// </summary>
    public GameObject[] OrganizeUIs = new GameObject[2];
    public GameObject[] OpeButtons;
    /// <summary>
    /// OpeLongPress writes indexes 0 and 2 through 13.
    /// </summary>
    public Text[] OpeInfoValue;
    public GameObject[] OpeIcons;
    /// <summary>
    /// One image per operator index; OpeLongPress leaves only the pressed operator's image active.
    /// </summary>
    public GameObject[] OperatorImages = new GameObject[30];
    public Transform TeamOpeArea;
    public GameObject[] TeamTabs = new GameObject[5];
    /// <summary>
    /// Five slot anchors. Their local x and y are copied onto the large button placed in each slot.
    /// </summary>
    public Transform[] TeamImagePos = new Transform[5];
    public Text[] TeamInfo;
    public Text ChapTeamNum;
    /// <summary>
    /// One icon per team, for the organize view and for the chapter view; SetCakeIcon shows only
    /// the icon for DM.SelectTeam.
    /// </summary>
    public GameObject[] OrgaCakes = new GameObject[5];
    public GameObject[] OrgaCakes_chap = new GameObject[5];

    //招聘RecRuitManagerの管理に関するゲームオブジェクト
    public GameObject WaitGear;

    //ステージセレクト関連
    public int SelectStage = -1; //ステージ数の登録用
    public int[] CutSceneNum; //カットインシーン数
    public Animator ChapterBack;

    //キャラのボタン及び操作リスト管理
    private float OpeTilingMargin = 145;
    private bool SceneChanging = false; //シーン遷移中は操作を受け付けない
    /// <summary>
    /// The large button placed in each of the five slots, or null when the slot is empty; it is
    /// compared by reference to tell whether an operator is already placed.
    /// </summary>
    private GameObject[] SettingTeamBtn = new GameObject[5];
    /// <summary>
    /// Operator index per slot, kept in step with SettingTeamBtn. This array is what
    /// SaveCurrentTeam copies into DM.
    /// </summary>
    private int[] CurrentMember = new int[5];
    /// <summary>
    /// Letter A to E from SetTeamCode. It keeps its previous letter if DM.SelectTeam falls outside
    /// 0 to 4.
    /// </summary>
    private string TeamCode = "A";
    /// <summary>
    /// Last list category shown (0 infantry, 1 vehicle, 2 aircraft), restored when the organize tab
    /// is reopened.
    /// </summary>
    private int OrganizeCursor;
    float OpeButtonScale = 8.5f;
    /// <summary>
    /// Sound index passed to SM.PlaySE for tab, team and list actions.
    /// </summary>
    int SwitchSE = 23;

    //外部スクリプト
    DataManager DM;
    OperatorManager OM;
    GameManager GM;
    SoundManager SM;
    SceneManager SceneM;
    RecRuitManager RRM;
    ChapterMenuManager CMM;
    OptionMenuManager OMM;
    ShowAds SA;

    /// <summary>
    /// Small list buttons, one per operator index, parented under the category containers in
    /// OpeIcons.
    /// </summary>
    GameObject[] OpeBtn;
    /// <summary>
    /// Large copies of the same prefabs used in the team slots under TeamOpeArea, one per operator
    /// index.
    /// </summary>
    GameObject[] LargeOpeBtn;

    //タイリング用
    int TilingNum;
    /// <summary>
    /// True from RecRuitStart until one of the recruit exit handlers runs.
    /// </summary>
    bool Recruiting;

    // Use this for initialization
    void Start()
    {

        DM = GlobalManager.Singleton.Data;
        OM = GlobalManager.Singleton.Ope;
        GM = GlobalManager.Singleton.Game;
        SM = GlobalManager.Singleton.Sound;
        RRM = GetComponent<RecRuitManager>();
        CMM = GetComponent<ChapterMenuManager>();
        OMM = GetComponent<OptionMenuManager>();
        SA = GetComponent<ShowAds>();
        SceneM = GlobalManager.Singleton.Scene;


        // The buttons must exist before OpeListUpdate and SetAllTeam read OpeBtn and LargeOpeBtn.
        InsOpeButton();

        OpeListUpdate(0);
        SetAllTeam();

        //GameManagerのSelectChapterからそのステージにセットしている。
        if (GM.SelectStage >= -1 && GM.SelectStage < 30)
        {
            BaseCanvas[0].SetActive(true);
            BaseCanvas[4].SetActive(false);
        }
        else
        {
            BaseCanvas[0].SetActive(false);
            BaseCanvas[4].SetActive(true);
        }
        BaseCanvas[1].SetActive(false);
        BattleUICanvas.SetActive(true);

        // The chapter panel and the aggressor tab are restored from the selections held in GM.
        SetChapterUI();
        SetAggressor();
    }

    //各タブを切り替えるボタンで使う関数----------------------------------------

    public void SwitchBaseMenu(int SwitchNum)
    {
        // Tab taps are ignored during a scene change or while the recruit ad is pending.
        if (SceneChanging || Recruiting)
        {
            return;
        }
        //--初期化--
        for (int i = 0; i < BaseCanvas.Length; i++)
        {
            if (i != SwitchNum)
            {
                BaseCanvas[i].SetActive(false);
            }
        }
        BattleUICanvas.SetActive(false);
        //--処理ーーーーーー

        if (SwitchNum == 0 || SwitchNum == 4)
        {
            BattleUICanvas.SetActive(true);
        }

        BaseCanvas[SwitchNum].SetActive(true);
        // The chapter background animator takes a 1-based number, so chapter 0 is sent as 1.
        ChapterBack.SetInteger("ChapNum", GM.SelectChapter + 1);
        CMM.CloseInfo();
        OMM.ResetOptionMenu();
        // Switching tabs clears the stage choice, so StartBattle refuses to start until a stage is
        // picked again.
        GM.SelectStage = -1;
        SM.PlaySE(SwitchSE, 1);
        SetTeamCode();
        ChapTeamNum.text = TeamCode;
        // The organize tab reopens the organize panel instead of the detail panel and restores the
        // last list category.
        if (SwitchNum == 1)
        {
            SwitchOrganizeInfo();
            OpeListUpdate(OrganizeCursor);
        }
        // Only a full team is saved; a team with slots emptied by short presses stays unsaved in
        // DM.
        if (CheckFullMember())
        {
            SaveCurrentTeam();
        }
    }

    public void SwitchChapterMenu(int ChapNum)
    {
        if(SceneChanging)
        {
            return;
        }
        // Hides every chapter panel but ChapNum, records the chapter in GM, and clears the stage
        // choice and the info panel.
        SM.PlaySE(58, 1);
        for (int i = 0; i < ChapterSet.Length; i++)
        {
            if (i != ChapNum)
            {
                ChapterSet[i].SetActive(false);
            }
            
        }
        ChapterSet[ChapNum].SetActive(true);

        GM.SelectStage = -1;
        GM.SelectChapter = ChapNum;
        ChapterBack.SetInteger("ChapNum", ChapNum + 1);
        CMM.CloseInfo();
    }

    public void SetStageSelect(int StageNum)
    {
        if (SceneChanging)
        {
            return;
        }

        // Plays sound 36 at a random rate from 0.75 to 1.25.
        float SESpeedRate = Random.Range(0.75f, 1.25f);
        SM.PlaySE(36, SESpeedRate);

        // TargetScene 0 makes StartBattle load scene 1 for a battle stage.
        GM.TargetScene = 0;
        GM.SelectStage = StageNum; 
        CMM.UpdateStageInfo(StageNum);

    }

    public void CutSceneSelect(int CutNum)
    {
        if (SceneChanging)
        {
            return;
        }

        float SESpeedRate = Random.Range(0.75f, 1.25f);
        SM.PlaySE(36, SESpeedRate);

        // TargetScene 1 makes StartBattle load scene 3. SelectStage is set to 0 so that
        // StartBattle's check for a non-negative stage passes, and the cut scene index travels in
        // GM.SelectEventScene.
        GM.TargetScene = 1;
        GM.SelectStage = 0;
        GM.SelectEventScene = CutNum;
        CMM.UpdateCutSceneInfo(CutNum);
    }

    public void StartBattle()
    {
        //シーン遷移中は操作を受け付けない
        if (SceneChanging)
        {
            return;
        }
        // With no stage picked, GM.SelectStage is -1 and the press does nothing.
        if (GM.SelectStage < 0)
        {
            return;
        }
        // Set before the scene change so that repeated presses return early. Nothing in this class
        // clears it again.
        SceneChanging = true;
        if (GM.TargetScene == 0)
        {
            SM.PlaySE(18, 1);
            SceneM.ChangeScene(1);
        }
        else if (GM.TargetScene == 1)
        {
            SM.PlaySE(31, 1);
            SceneM.ChangeScene(3);
        }
    }

    public void ChangeTeamInChap(int Direction)
    {
        // Direction 0 steps back and 1 steps forward, wrapping over 0 to 4: back from 0 gives 4
        // and forward from 4 gives 0. Any other value keeps the team but still reloads it.
        if (Direction == 0)
        {
            DM.SelectTeam--;
            if (DM.SelectTeam <= -1)
            {
                DM.SelectTeam = 4;
            }
        }
        else if (Direction == 1)
        {
            DM.SelectTeam++;
            if (DM.SelectTeam >= 5)
            {
                DM.SelectTeam = 0;
            }
        }

        SetTeamCode();
        // Reloads the slots from the DM team array, which replaces any unsaved partial edit of the
        // previous team.
        SetTeamOperator(DM.SelectTeam);
        ChapTeamNum.text = TeamCode;

        if (CheckFullMember())
        {
            SaveCurrentTeam();
        }
    }

    void SetChapterUI()
    {
        // Shows only the chapter panel stored in GM.SelectChapter.
        for (int i = 0; i < ChapterSet.Length; i++)
        {
            ChapterSet[i].SetActive(false);
        }
        ChapterSet[GM.SelectChapter].SetActive(true);
    }

    //指揮官の編成機能に関する関数----------

    //操作ボタンをキャラ分配置
    void InsOpeButton()
    {
        // There is one tiling counter per category: infantry, vehicle and aircraft. Each counter
        // advances by OpeTilingMargin, so the third vehicle sits at x = 290.
        int[] x = new int[3];

        // Sized by the operator count; each index matches the same index in OM.OpeList,
        // DM.GetOpeList and OpeButtons.
        OpeBtn = new GameObject[OM.OpeList.Length];

        for (int i = 0; i < OpeButtons.Length; i++)
        {
            // Each button is a copy of its prefab, parented under its category container and tiled
            // by that category's counter.
            OpeBtn[i] = Instantiate(OpeButtons[i]);

            if (OM.OpeList[i].OperatorType == OperatorState.OprType.Infantry)
            {
                OpeBtn[i].transform.parent = OpeIcons[0].transform;
                OpeBtn[i].transform.localPosition = new Vector2((OpeTilingMargin * x[0]), 0);
                OpeBtn[i].transform.localScale = new Vector2(OpeButtonScale, OpeButtonScale);
                x[0]++;
            }
            else if (OM.OpeList[i].OperatorType == OperatorState.OprType.Vehicle)
            {
                OpeBtn[i].transform.parent = OpeIcons[1].transform;
                OpeBtn[i].transform.localPosition = new Vector2((OpeTilingMargin * x[1]), 0);
                OpeBtn[i].transform.localScale = new Vector2(OpeButtonScale, OpeButtonScale);
                x[1]++;
            }
            else if (OM.OpeList[i].OperatorType == OperatorState.OprType.Aircraft)
            {
                OpeBtn[i].transform.parent = OpeIcons[2].transform;
                OpeBtn[i].transform.localPosition = new Vector2((OpeTilingMargin * x[2]), 0);
                OpeBtn[i].transform.localScale = new Vector2(OpeButtonScale, OpeButtonScale);
                x[2]++;
            }

            //非表示設定の適応
            if (DM.GetOpeList[i] > 0)
            {
                OpeBtn[i].SetActive(true);
            }
        }
    }

    //指揮官アイコンをリスト内で表示or非表示
    void OpeListUpdate(int CategorizeNum)
    {
        // Hides every button and then tiles the owned buttons of the chosen category from x = 0,
        // so unowned operators leave no gaps. For example, with infantry at indices 0, 1 and 2 and
        // index 1 unowned, index 0 goes to x = 0 and index 2 to x = 145.
        TilingNum = 0;
        for (int i = 0; i < OM.OpeList.Length; i++)
        {
            OpeBtn[i].SetActive(false);
        }
        for (int i = 0; i < OM.OpeList.Length; i++)
        {
            if (OM.OpeList[i].OperatorType == OperatorState.OprType.Infantry && CategorizeNum == 0)
            {
                SetOpeButtonTiling(i);
            }
            if (OM.OpeList[i].OperatorType == OperatorState.OprType.Vehicle && CategorizeNum == 1)
            {
                SetOpeButtonTiling(i);
            }
            if (OM.OpeList[i].OperatorType == OperatorState.OprType.Aircraft && CategorizeNum == 2)
            {
                SetOpeButtonTiling(i);
            }
        }
        OrganizeCursor = CategorizeNum;
    }

    void SetOpeButtonTiling(int ButtonNum)
    {
        // An unowned operator stays hidden and does not use up a tiling position.
        if (DM.GetOpeList[ButtonNum] > 0)
        {
            OpeBtn[ButtonNum].SetActive(true);
            OpeBtn[ButtonNum].transform.localPosition = new Vector2((OpeTilingMargin * TilingNum), 0);
            TilingNum += 1;
        }
    }

    //操作リストと部隊リストそれぞれの切り替えをするサテライトにアタッチ
    public void SwitchUnitTab(int TabNum)
    {
        //--初期化--
        SM.PlaySE(SwitchSE, 1);
        // Only the container for TabNum stays active, and the list is then re-tiled for that
        // category.
        for (int i = 0; i < OpeIcons.Length; i++)
        {
            OpeIcons[i].SetActive(false);
        }
        OpeIcons[TabNum].SetActive(true);
        //--処理ーーーーーー
        OpeListUpdate(TabNum);


    }

    //部隊の編成Canvasを表示
    public void SwitchOrganizeInfo()
    {
        //--初期化--
        OrganizeUIs[1].SetActive(false);
        //--処理ーーーーーー
        OrganizeUIs[0].SetActive(true);
    }

    //チーム切り替え時(MainMenuManager関数不足により外部から接続)、Updateにも噛ませたいのでメソッド化。
    void SetTeamCode()
    {
        // Maps team 0 to 4 onto the letters A to E shown in ChapTeamNum.
        if (DM.SelectTeam == 0)
        {
            TeamCode = "A";
        }
        else if (DM.SelectTeam == 1)
        {
            TeamCode = "B";
        }
        else if (DM.SelectTeam == 2)
        {
            TeamCode = "C";
        }
        else if (DM.SelectTeam == 3)
        {
            TeamCode = "D";
        }
        else if (DM.SelectTeam == 4)
        {
            TeamCode = "E";
        }
    }

    //長押しで操作リストからキャラ情報欄を表示---主に意匠面での表現強化--------
    public void OpeLongPress(int OpeNum)
    {
        SM.PlaySE(SwitchSE, 1);
        // The organize panel is hidden while the detail panel is filled and shown.
        OrganizeUIs[0].SetActive(false);

        OpeInfoValue[0].text = OM.OpeList[OpeNum].JPName; //JPName
        OpeInfoValue[2].text = OM.OpeList[OpeNum].Level.ToString(); //Lv表記
        OpeInfoValue[3].text = OM.OpeList[OpeNum].Plus.ToString(); //進化数
        // Remaining EXP is the EXP_Total entry at Level - 1 minus the operator's stored EXP. For
        // example, at Level 3 with EXP_Total[2] = 120 and 90 stored, it shows 30. Level must be at
        // least 1.
        int NextEXP = GM.EXP_Total[OM.OpeList[OpeNum].Level - 1] - DM.EXPList[OpeNum]; //経験値
        OpeInfoValue[4].text = NextEXP.ToString();
        OpeInfoValue[5].text = OM.OpeList[OpeNum].HP.ToString(); //戦力数値
        OpeInfoValue[6].text = OM.OpeList[OpeNum].Logistics.ToString();
        OpeInfoValue[7].text = OM.OpeList[OpeNum].FirePower[0].ToString();
        OpeInfoValue[8].text = OM.OpeList[OpeNum].FirePower[1].ToString();
        OpeInfoValue[9].text = OM.OpeList[OpeNum].FirePower[2].ToString();
        OpeInfoValue[10].text = OM.OpeList[OpeNum].BDocText; //ドクトリン名
        OpeInfoValue[11].text = OM.OpeList[OpeNum].LDocText;
        OpeInfoValue[12].text = OM.OpeList[OpeNum].Cost.ToString(); //戦功
        OpeInfoValue[13].text = OM.OpeList[OpeNum].CategoryName_JP;

        //指揮官一覧画面の絵管理
        for (int i = 0; i < OperatorImages.Length; i++)
        {
            if (i != OpeNum)
            {
                OperatorImages[i].SetActive(false);
            }
            else if (i == OpeNum)
            {
                OperatorImages[OpeNum].SetActive(true);
            }
        }

        OrganizeUIs[1].SetActive(true);

    }

    //ここから部隊編成-------------
    void SetAllTeam()
    {
        // One hidden large button per operator at scale 15. SetTeamOperator activates only the
        // five current members.
        LargeOpeBtn = new GameObject[OM.OpeList.Length];
        for (int i = 0; i < OM.OpeList.Length; i++)
        {
            //全開放ボタンをとりあえず配置して存在フラグを消しておく
            LargeOpeBtn[i] = Instantiate(OpeButtons[i]);
            LargeOpeBtn[i].transform.parent = TeamOpeArea;
            LargeOpeBtn[i].transform.localScale = new Vector2(15, 15);
            LargeOpeBtn[i].SetActive(false);
        }
        // The cake icon and the slots are built for the team already stored in DM.SelectTeam
        // before the team letter is shown.
        SetCakeIcon();
        SetTeamOperator(DM.SelectTeam);
        SetTeamCode();
        ChapTeamNum.text = TeamCode;
    }

    void SetCakeIcon()
    {
        // Hides every team icon in both views and then shows the one for DM.SelectTeam.
        for (int i = 0; OrgaCakes.Length > i; i++)
        {
            OrgaCakes[i].SetActive(false);
            OrgaCakes_chap[i].SetActive(false);
        }
        OrgaCakes[DM.SelectTeam].SetActive(true);
        OrgaCakes_chap[DM.SelectTeam].SetActive(true);
    }

    //ひとつ選ぶことで、５人編成をセットできるように。
    public void SetTeamOperator(int TeamNum)
    {
        string TeamName = string.Empty;
        SM.PlaySE(SwitchSE, 1);
        // DM.SelectTeam is written first so that the branches below and SetCakeIcon read the new
        // team.
        DM.SelectTeam = TeamNum;

        //表示キャラの初期化
        for (int i = 0; i < LargeOpeBtn.Length; i++)
        {
            LargeOpeBtn[i].SetActive(false);
        }

        //初期化１が終わったら表示とその他情報の初期化
        for (int i = 0; i < TeamImagePos.Length; i++)
        {
            if (DM.SelectTeam == 0)
            {
                LargeOpeBtn[DM.Team0[i]].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                LargeOpeBtn[DM.Team0[i]].SetActive(true); //存在フラグを立てる
                SettingTeamBtn[i] = LargeOpeBtn[DM.Team0[i]];
                CurrentMember[i] = DM.Team0[i];
                TeamName = "Amaretti";
            }
            if (DM.SelectTeam == 1)
            {
                LargeOpeBtn[DM.Team1[i]].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                LargeOpeBtn[DM.Team1[i]].SetActive(true); //存在フラグを立てる
                SettingTeamBtn[i] = LargeOpeBtn[DM.Team1[i]];
                CurrentMember[i] = DM.Team1[i];
                TeamName = "Beignet";
            }
            if (DM.SelectTeam == 2)
            {
                LargeOpeBtn[DM.Team2[i]].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                LargeOpeBtn[DM.Team2[i]].SetActive(true); //存在フラグを立てる
                SettingTeamBtn[i] = LargeOpeBtn[DM.Team2[i]];
                CurrentMember[i] = DM.Team2[i];
                TeamName = "Chiboust";
            }
            if (DM.SelectTeam == 3)
            {
                LargeOpeBtn[DM.Team3[i]].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                LargeOpeBtn[DM.Team3[i]].SetActive(true); //存在フラグを立てる
                SettingTeamBtn[i] = LargeOpeBtn[DM.Team3[i]];
                CurrentMember[i] = DM.Team3[i];
                TeamName = "Dacquioise";
            }
            if (DM.SelectTeam == 4)
            {
                LargeOpeBtn[DM.Team4[i]].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                LargeOpeBtn[DM.Team4[i]].SetActive(true); //存在フラグを立てる
                SettingTeamBtn[i] = LargeOpeBtn[DM.Team4[i]];
                CurrentMember[i] = DM.Team4[i];
                TeamName = "Eclair";
            }
            TeamInfo[0].text = "Team " + TeamName;

            SetCakeIcon();

        }

    }

    //短押しで配置を変更
    public void OpeShortPress(int OpeNum)
    {
        //処理①現在編成済みのキャラだった場合、配置から外れる
        bool SettingOperator = CheckSettingOperator(OpeNum);
        SM.PlaySE(SwitchSE, 1);
        // If all five slots are taken, nothing changes apart from the sound.
        if (SettingOperator == false)
        {
            for (int i = 0; i < SettingTeamBtn.Length; i++)
            {
                if (SettingTeamBtn[i] == null)
                {
                    LargeOpeBtn[OpeNum].transform.localPosition = new Vector2(TeamImagePos[i].localPosition.x, TeamImagePos[i].localPosition.y); //キャラデータを配置
                    LargeOpeBtn[OpeNum].SetActive(true); //存在フラグを立てる
                    SettingTeamBtn[i] = LargeOpeBtn[OpeNum];
                    CurrentMember[i] = OpeNum;
                    //処理②あとは編成チェック。５人編成出来ていればセーブ
                    if (CheckFullMember())
                    {
                        // Saves only when this placement fills the fifth slot.
                        SaveCurrentTeam();
                    }
                    return;
                }
            }
        }
        else if (SettingOperator == true)
        {
            // Every slot holding this button is emptied, back to null and -1. The removal is not
            // saved, so DM keeps the last full team.
            for (int i = 0; i < SettingTeamBtn.Length; i++)
            {
                if (SettingTeamBtn[i] == LargeOpeBtn[OpeNum])
                {
                    SettingTeamBtn[i].SetActive(false);
                    SettingTeamBtn[i] = null;
                    CurrentMember[i] = -1;
                }
            }
        }

    }

    //編成中メンバーのチェック
    bool CheckSettingOperator(int OpeNum)
    {
        // Compares object references. An empty slot is null and never matches, because a large
        // button exists for every operator.
        bool SettingOperator = false;
        for (int i = 0; i < SettingTeamBtn.Length; i++)
        {
            if (SettingTeamBtn[i] == LargeOpeBtn[OpeNum])
            {
                SettingOperator = true;
            }
        }
        return SettingOperator;
    }

    //編成数のチェック
    bool CheckFullMember()
    {
        // Counts the non-null slots. With five slots, the result is true only when every slot is
        // filled.
        bool SaveTeam = false;
        int check = 0;
        for (int i = 0; i < SettingTeamBtn.Length; i++)
        {
            if (SettingTeamBtn[i] != null)
            {
                check++;
            }
        }

        if (check >= 5)
        {
            SaveTeam = true;
        }
        return SaveTeam;
    }


    //編成のリセット-------------------
    public void TeamReset()
    {
        // Hides every large button and empties both slot arrays. The DM team is untouched until a
        // new full team is saved.
        for (int i = 0; i < LargeOpeBtn.Length; i++)
        {
            LargeOpeBtn[i].SetActive(false);
            //実際にリセットするのは表示以外
            for (int x = 0; x < SettingTeamBtn.Length; x++)
            {
                SettingTeamBtn[x] = null; //管理変数もリセット
            }
        }
        for (int i = 0; i < CurrentMember.Length; i++)
        {
            CurrentMember[i] = -1;
        }
        SM.PlaySE(25, 1);
    }

    //編成の保存-------------------
    void SaveCurrentTeam()
    {
        // Copies the five operator indices into the DM array for the current team, then DataSave
        // persists them.
        for (int i = 0; i < CurrentMember.Length; i++)
        {
            if (DM.SelectTeam == 0)
            {
                DM.Team0[i] = CurrentMember[i];
            }
            else if (DM.SelectTeam == 1)
            {
                DM.Team1[i] = CurrentMember[i];
            }
            else if (DM.SelectTeam == 2)
            {
                DM.Team2[i] = CurrentMember[i];
            }
            else if (DM.SelectTeam == 3)
            {
                DM.Team3[i] = CurrentMember[i];
            }
            else if (DM.SelectTeam == 4)
            {
                DM.Team4[i] = CurrentMember[i];
            }
        }
        DM.DataSave();
    }

    //Ads到達次第動画再生に移る関数-------------

    public void RecRuitStart()
    {
        // Starts the rewarded ad, blocks tab switching through Recruiting, and shows WaitGear
        // until a completion or exit handler runs.
        SA.ShowReward();
        Recruiting = true;
        WaitGear.SetActive(true);
    }
    //CompleteReward
    public void CompleteAds()
    {
        // After the ad completes, hides the recruit tab, the main menu and the exit button, and
        // shows the recruit result canvas.
        BaseCanvas[2].SetActive(false);
        MainmenuCanvas.SetActive(false);
        RRM.ExitRecButton.SetActive(false);
        RedPaperCanvas.SetActive(true);
        WaitGear.SetActive(false);
        Recruiting = false;
    }

    //紙芝居閉じる用
    public void ExitRedPaper()
    {
        // Reverses CompleteAds: the main menu and the recruit tab come back, and RRM resets its
        // image.
        RedPaperCanvas.SetActive(false);
        MainmenuCanvas.SetActive(true);
        BaseCanvas[2].SetActive(true);
        RRM.ResetImage();
        WaitGear.SetActive(false);
        Recruiting = false;
    }
    //失敗時に戻る
    public void ExitRecruitProcess()
    {
        // Only hides the wait indicator and unblocks tab switching; the canvases are left as they
        // are.
        WaitGear.SetActive(false);
        Recruiting = false;
    }

    public void RecruitGearExit()
    {
        WaitGear.SetActive(false);
        Recruiting = false;
    }


    //キャンペーンないしアグレッサーメニューMenuManagerで管理

    //指揮官アグレッサー関連処理------------------------------------------

    void SetAggressor()
    {
        //着手解禁の時だけボタンを押して有効化
        if (DM.AllProgression > 30)
        {
            AggressorButton.SetActive(true);
        }
        else if (DM.AllProgression <= 30)
        {
            AggressorButton.SetActive(false);
        }
        SwitchAggressorLevel(GM.SelectAggressorTab);
    }

    public void InputAggressorLevel(int ButtonNum)
    {
        // Plays sound 58, then switches the tab.
        SM.PlaySE(58, 1);
        SwitchAggressorLevel(ButtonNum);
    }

    //難易度只今
    public void SwitchAggressorLevel(int SwitchLevel)
    {
        // Does nothing during a scene change. Otherwise it leaves only tab SwitchLevel active,
        // stores it in GM, and clears the stage choice and the info panel.
        if (SceneChanging)
        {
            return;
        }
        for (int i = 0; i < AggressorLevel.Length; i++)
        {
            if (i != SwitchLevel)
            {
                AggressorLevel[i].SetActive(false);
            }
            AggressorLevel[SwitchLevel].SetActive(true);
            GM.SelectAggressorTab = SwitchLevel;
        }
        GM.SelectStage = -1;
        CMM.CloseInfo();
    }

}

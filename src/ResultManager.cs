/*
 * Builds the post-battle result screen from GM, StageM and DM. Start reads the stage that was
 * played, works out the EXP reward, creates icons for the five team members, rolls the operator
 * drop, advances progression on a win and fills in the level and NEXT texts. ResultGetEXP then
 * adds the EXP to each member, raises levels, saves and sets ChangeStandby; TouchResult ignores
 * taps until then. With a drop, the first tap moves the Animator Step forward and the second
 * returns to scene 0; without a drop, the first tap returns.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResultManager : MonoBehaviour {

    //リザルト
    public Text[] ResultText;
    public Text[] NextEXPText;
    public GameObject[] LvUPImage;
    public OpesButtons OpeImages;
    public Transform[] OpeImagePos;
    public Transform MainCanvas;
    public Transform OpeImageParentTarget;

    public Transform RewardOpePoint;


    /// <summary>
    /// Counts taps while a drop is shown and is sent to the Animator as Step.
    /// </summary>
    int TouchCount = 0;
    int ResultExp;

    SceneManager Scene;
    StageManager StageM;
    GameManager GM;
    DataManager DM;
    OperatorManager OM;
    SoundManager SM;
    Animator Anim;

    /// <summary>
    /// One icon per team slot, placed at the matching OpeImagePos anchor.
    /// </summary>
    GameObject[] OperatorResultImage = new GameObject[5];

    int CurrentStage;
    bool RewardOperator;
    /// <summary>
    /// Keeps ExitResult from running again after the scene change has been requested.
    /// </summary>
    bool SceneChanged;
    /// <summary>
    /// Set only by ResultGetEXP, after EXP has been added and saved.
    /// </summary>
    bool ChangeStandby = false;

    // Use this for initialization
    void Start()
    {
        Scene = GlobalManager.Singleton.Scene;
        StageM= GlobalManager.Singleton.Stage;
        GM = GlobalManager.Singleton.Game;
        DM = GlobalManager.Singleton.Data;
        OM = GlobalManager.Singleton.Ope;
        SM = GlobalManager.Singleton.Sound;
        Anim = GetComponent<Animator>();

        SetResult();
        GetOperator();
        UpdateProgression(GM.Victory);
        UpdateEXP();
    }

    void SetResult()
    {
        CurrentStage = GM.SelectStage;

        //本来-1にならないけど、シーン遷移時の誤作動防止。
        if (CurrentStage < 0)
        {
            CurrentStage = 0;
        }

        //経験値の取得----
        ResultExp = StageM.Stages[CurrentStage].RewardEXP;

        //敗北した場合、経験値は1/8になる
        if (GM.Victory == false)
        {
            // Integer division: a reward of 15 becomes 1 on a loss, and anything below 8 becomes
            // 0.
            ResultExp = ResultExp / 8;
        }

        for (int i = 0; i < OperatorResultImage.Length; i++)
        {
            SetOpeResultImage(i, DM.SelectTeam);
        }

    }

    void SetOpeResultImage(int CountNum, int TeamNum)
    {
        // MemberNum is an operator index, which selects the matching icon prefab.
        int MemberNum = MemberNumCheck(TeamNum, CountNum);

        OperatorResultImage[CountNum] = Instantiate(OpeImages.OperatorButton[MemberNum]);

        OperatorResultImage[CountNum].transform.parent = OpeImageParentTarget;
        OperatorResultImage[CountNum].transform.localScale = new Vector2(15, 15);
        OperatorResultImage[CountNum].transform.localPosition = new Vector2(OpeImagePos[CountNum].localPosition.x, OpeImagePos[CountNum].localPosition.y);
        OperatorResultImage[CountNum].SetActive(true);
    }

    void UpdateEXP()
    {
        int NextEXP = 0;
        int MemberNum = 0;
        // ResultText[0] shows the EXP earned and entries 1 to 5 show the members' levels. The
        // second loop rewrites those levels next to each NEXT text.
        ResultText[0].text = ResultExp.ToString();
        for (int i = 1; i < 6; i++)
        {
            MemberNum = MemberNumCheck(DM.SelectTeam, i - 1);
            ResultText[i].text = "Lv" + OM.OpeList[MemberNum].Level.ToString();
        }
        for (int i = 0; i < NextEXPText.Length; i++)
        {
            MemberNum = MemberNumCheck(DM.SelectTeam, i);
            // Same formula as the organize detail view: the EXP_Total entry at Level - 1 minus the
            // member's stored EXP.
            NextEXP = GM.EXP_Total[OM.OpeList[MemberNum].Level - 1] - DM.EXPList[MemberNum];
            NextEXPText[i].text = "NEXT:" + NextEXP.ToString();
            ResultText[i + 1].text = "Lv" + OM.OpeList[MemberNum].Level.ToString();
        }
    }

    void ResultGetEXP()
    {
        int MemberNum = 0;
        for (int i = 0; i < NextEXPText.Length; i++)
        {
            MemberNum = MemberNumCheck(DM.SelectTeam, i);
            // Each member gains the full ResultExp. The single check below raises the level by at
            // most one per call, even if several thresholds are passed.
            DM.EXPList[MemberNum] += ResultExp;
            //レベルアップ
            if (GM.EXP_Total[OM.OpeList[MemberNum].Level - 1] <= DM.EXPList[MemberNum])
            {
                OM.OpeList[MemberNum].Level += 1;
                LvUPImage[i].SetActive(true);
            }
        }
        // Operator states are refreshed after the level changes, then the texts are redrawn and
        // the data is saved.
        OM.UpdateOperatorState();
        UpdateEXP();
        ChangeStandby = true;
        DM.DataSave();
    }

    //戦果登録＞勝利の場合get判定-----------
    void GetOperator()
    {
        // A loss never drops an operator, and RewardOperator keeps its false default.
        if (GM.Victory == false)
        {
            return;
        }
        int Probability = StageM.Stages[CurrentStage].GetOpeProbability;

        // The range excludes 100, so the roll is 0..99. With Probability 30, the values 0..29
        // succeed, which is 30 in 100.
        int RandomCheck = Random.Range(0, 100);

        if (RandomCheck >= 0 && RandomCheck < Probability)
        {
            RewardOperator = true;
            string OpeName = OM.OpeList[StageM.Stages[CurrentStage].RewardOperator].JPName;
            string Prefix = OM.OpeList[StageM.Stages[CurrentStage].RewardOperator].CategoryName_JP;
            //初ドロの文句
            if (DM.GetOpeList[StageM.Stages[CurrentStage].RewardOperator] == 0)
            {
                ResultText[6].text = Prefix + "『" + OpeName + "』が仲間になった";
            }
            //ダブりの文句
            else if (DM.GetOpeList[StageM.Stages[CurrentStage].RewardOperator] < 99)
            {
                ResultText[6].text = Prefix + "の" + OpeName + "に能力ボーナス！";
            }
            //最大でも文句
            else
            {
                ResultText[6].text = OpeName + "に能力ボーナスは最大です。";
            }

            // The owned count is capped at 99.
            if (DM.GetOpeList[StageM.Stages[CurrentStage].RewardOperator] < 99)
            {
                DM.GetOpeList[StageM.Stages[CurrentStage].RewardOperator] += 1;
            }
            // A copy of the dropped operator's icon is shown at scale 25 on RewardOpePoint.
            GameObject RewardOpe = Instantiate(OpeImages.OperatorButton[StageM.Stages[CurrentStage].RewardOperator]);
            RewardOpe.transform.parent = RewardOpePoint;
            RewardOpe.transform.localScale = new Vector2(25, 25);
            RewardOpe.transform.localPosition = new Vector2(0, 0);
            RewardOpe.SetActive(true);
        }
        else
        {
            RewardOperator = false;
        }
    }

    void UpdateProgression(bool CheckVictory)
    {
        //キャンペーンの場合
        if(StageM.Stages[GM.SelectStage].StageType == StageSetting.Stage.Campaign)
        {
            // The campaign advances only when the cleared stage is the current frontier. With
            // AllProgression 5, winning stage 4 sets it to 6, while replaying stage 2 leaves it at
            // 5.
            if (GM.SelectStage + 1 == DM.AllProgression)
            {
                if (CheckVictory)
                {
                    DM.AllProgression += 1;
                    DM.DataSave();
                }
            }
        }
        //アグレッサーの場合
        else if (StageM.Stages[GM.SelectStage].StageType == StageSetting.Stage.Aggressor)
        {
            // Aggressor stages compare their own StageNumber with AggressorProgression, not the
            // stage index.
            if (StageM.Stages[GM.SelectStage].StageNumber == DM.AggressorProgression)
            {
                if (CheckVictory)
                {             
                    DM.AggressorProgression += 1;
                    DM.DataSave();
                }
            }
        }
    }


    //メンバーナンバーに合わせて、EXPリストの番号チェック
    int MemberNumCheck(int TeamNum, int MemberNum)
    {
        // Reads the operator index from the team's slot. A team number outside 0 to 4 returns 0.
        int ReturnNum = 0;
        if (TeamNum == 0)
        {
            ReturnNum = DM.Team0[MemberNum];
        }
        if (TeamNum == 1)
        {
            ReturnNum = DM.Team1[MemberNum];
        }
        if (TeamNum == 2)
        {
            ReturnNum = DM.Team2[MemberNum];
        }
        if (TeamNum == 3)
        {
            ReturnNum = DM.Team3[MemberNum];
        }
        if (TeamNum == 4)
        {
            ReturnNum = DM.Team4[MemberNum];
        }
        return ReturnNum;
    }

    public void TouchResult()
    { 
        // Taps do nothing until ResultGetEXP has set ChangeStandby.
        if(ChangeStandby == false)
        {
            return;
        }
        if (RewardOperator)
        {
            TouchCount += 1;
            Anim.SetInteger("Step", TouchCount);
            if (TouchCount >= 2)
            {
                if (SceneChanged == false)
                {
                    ExitResult();
                    SceneChanged = true;
                }
            }
        }
        else
        {
            ExitResult();
            SceneChanged = true;
        }
    }

    void ExitResult()
    {
        Scene.ChangeScene(0);
        // Clears the win flag that SetResult, GetOperator and UpdateProgression read.
        GM.Victory = false;
    }

    public void ResultSE(int SENum)
    {
        SM.PlaySE(SENum,1);
    }
}

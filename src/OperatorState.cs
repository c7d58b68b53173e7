using UnityEngine;

/// <summary>
/// Derives an operator's level and battle stats from saved data when it starts. Level is counted
/// from stored EXP and may be replaced by a debug level. HP, logistics and three firepower values
/// are then interpolated between their base and level-99 figures, and firepower also gets the
/// stored count as a bonus. A Japanese category label is filled in from the enum.
/// </summary>
public class OperatorState : MonoBehaviour {

    DataManager DM;
    GameManager GM;

    public string OpeName;
    public string JPName;
    [HideInInspector]
    public string CategoryName_JP;


    [HideInInspector]
    public bool UseDebugLevel;
    [HideInInspector]
    public int DebugLevel = 1;

    public int OperatorNumber;

    public int Level = 1;
    public int Plus;
    public int Cost = 20;
    [HideInInspector]
    public int DefaultCost;

    public enum OprType {Infantry,Vehicle,Aircraft};
    public OprType OperatorType;

    public int HP = 500;
    public float[] LeveledHP = new float[2];

    [HideInInspector]
    public float Logistics = 100;
    public float[] LeveledLogs = new float[2];

    //カテゴリー
    public enum Category { Infantry, InfantryAntiTank, InfantryAntiAir, Tank, ArmoredCar, VADS, UtilityHelicopter, Multiroler, Attacker};
    public Category UnitCategory;

    //Sprite変更に伴う調整
    public GameObject BattleImage;
    public int UnitImage;

    [HideInInspector]
    public int[] FirePower = new int[3];
    public float[] FireMini = new float[3];
    public float[] FireMax = new float[3];

    //勲章未反映の仮単位
    int CorrectPlus = 1;

    public string BDocText;
    public string LDocText;

    public bool UseBDContactEff;

    public enum BDEffType{FireBuff,DurabilityBuff};
    public BDEffType BDEffect;

	// Use this for initialization
	void Start () {

        DM = GlobalManager.Singleton.Data;
        GM = GlobalManager.Singleton.Game;

        OpeStateUpdate();
        FixCategoryName();
	
	}

    public void OpeStateUpdate()
    {
        // Reset first so that repeated calls recount from scratch instead of adding to the
        // previous level.
        Level = 1;

        // Level starts at 1 and gains one for each EXP_Total threshold reached: thresholds {100,
        // 300, 600} with 350 EXP give Level 3. The last threshold is not counted: Level stops at 99.
        for (int i = 0; i < GM.EXP_Total.Length - 1; i++)
        { if (DM.EXPList[OperatorNumber] >= GM.EXP_Total[i]) { Level++; } }

        // Runs after the EXP count and before the stat formulas, so a debug level drives every
        // stat.
        DebugCheck();

        // The stored GetOpeList count for this operator, added to each firepower value below.
        Plus = DM.GetOpeList[OperatorNumber];

        //HP
        HP = (int)LeveledHP[0] + (int)( ((LeveledHP[1] - LeveledHP[0]) / 99) * Level);

        //物資
        Logistics = LeveledLogs[0] + Mathf.Floor((LeveledLogs[1] - LeveledLogs[0]) / 99 * Level);

        //攻撃力
        for (int i = 0; i < 3; i++)
        {
            // Like HP and Logistics, each stat is base plus (max - base) / 99 per level, reaching
            // max at Level 99, and the int casts truncate. With FireMini 10, FireMax 208, Level 50
            // and Plus 2, this gives 10 + 2 * 50 = 110, then 112 after the bonus.
            FirePower[i] = (int)(FireMini[i] + ((FireMax[i] - FireMini[i]) / 99 * Level));
            FirePower[i] = FirePower[i] + (Plus * CorrectPlus);
        }

        // Snapshots Cost as it stands at this call.
        DefaultCost = Cost;

    }

    void FixCategoryName()
    {
        if(UnitCategory == Category.Infantry)
        { CategoryName_JP = "歩兵"; }
        if (UnitCategory == Category.InfantryAntiTank)
        { CategoryName_JP = "対甲歩兵"; }
        if (UnitCategory == Category.InfantryAntiAir)
        { CategoryName_JP = "対空歩兵"; }

        if (UnitCategory == Category.Tank)
        { CategoryName_JP = "主力戦車"; }
        if (UnitCategory == Category.ArmoredCar)
        { CategoryName_JP = "装甲車"; }
        if (UnitCategory == Category.VADS)
        { CategoryName_JP = "自走式対空砲"; }
        if (UnitCategory == Category.UtilityHelicopter)
        { CategoryName_JP = "汎用ヘリコプター"; }
        if (UnitCategory == Category.Multiroler)
        { CategoryName_JP = "マルチロール機"; }
        if (UnitCategory == Category.Attacker)
        { CategoryName_JP = "攻撃機"; }
    }

    void DebugCheck()
    {
        if (UseDebugLevel)
        {
            Level = DebugLevel;
        }
    }
}

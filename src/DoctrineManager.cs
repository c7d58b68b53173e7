/*
 * Applies operator passive effects to a battle, picking each effect by comparing an operator's
 * OpeName string, through the sibling OperatorChecker, BattleManager, UIEffect and FieldObjManager
 * components. The public hooks, named for battle events (hits taken, damage dealt, dispatch,
 * retreat, supply return, friendly deaths, enemy kills, combat start and end), act at once by
 * adding RP, changing OC.Cost or playing effects. They also grow counters kept in this object's
 * fields. The correction methods read those counters together with BM and OC state to return fire
 * bonuses, damage multipliers, logistics values and regroup speed. Start fetches the components
 * before OutbreakEffect, which needs OC and BM.
 */
using UnityEngine;

public class DoctrineManager : MonoBehaviour
{

	/// <summary>
	/// OC.Operators, OC.Activate and OC.Cost are read with the same slot index as BM.UC and EffPos
	/// throughout this class.
	/// </summary>
	OperatorChecker OC;
	BattleManager BM;
	UIEffect UIE;
	FieldObjManager FOM;
    /// <summary>
    /// Set by OutbreakEffect, ReturnCorrection and RetreatReturn for Godspeed. DispatchCorrection
    /// clears it only while the opening shot is unspent.
    /// </summary>
    [HideInInspector]
    public bool GodStay;
    /// <summary>
    /// Starts at 10 and grows by 2 after each Houjo cost cut in DeathCorrection, so each cut is
    /// larger than the one before.
    /// </summary>
    int HoujoFriendDeathCount = 10;
    /// <summary>
    /// Fixed amount Leibniz takes off its own cost for each enemy vehicle killed while in
    /// Logistics.
    /// </summary>
    int LeibnitzCount = 5;
    /// <summary>
    /// Grows by 0.5 per Broman fire call until it reaches 100. Nothing here resets it.
    /// </summary>
    float BromanFireCount;
    /// <summary>
    /// LombardoDeathCount and GhristaDeathCount count deaths of that operator's unit, and
    /// FireValueCorrection scales the bonus by them.
    /// </summary>
    float LombardoDeathCount;
    float GhristaDeathCount;
    /// <summary>
    /// Kill tallies by enemy type (0 infantry, 1 vehicle, 2 aircraft), indexed by FireType in
    /// FireValueCorrection.
    /// </summary>
    int[] NyctoFires = new int[3];
    /// <summary>
    /// Raised by one on each Ortiz logistics charge. LogsValueCorrection turns it into at most 20
    /// logistics.
    /// </summary>
    float OrtizLogCount;
    /// <summary>
    /// Enemy kills, capped at 999. Bailey's logistics bonus reads it.
    /// </summary>
    int DestroyCount;
    /// <summary>
    /// RP captured when Sullivan is dispatched, capped at 200. It is used as a flat fire bonus.
    /// </summary>
    float SullivanFire;
    int DamageBank;
    /// <summary>
    /// Seconds accumulated while an Anuschka.H is in the roster. Every dispatch takes 30 off.
    /// </summary>
    float AnuschkaTimer;
    /// <summary>
    /// Gains 0.4 per hit on White. RetreatReturnValue pays it out truncated and clears it, and
    /// White's death clears it too.
    /// </summary>
    float WhiteBattleCount;
    /// <summary>
    /// Becomes true once Godspeed is hit or its base is attacked, which ends the triple-fire
    /// opening shot until a supply return or retreat resets it.
    /// </summary>
    bool GodFirstFire;
    /// <summary>
    /// Number of Scrimgeour redeploys, capped at 20.
    /// </summary>
    int ScrimScrambleCount;
    /// <summary>
    /// Keeps StartCombatCorrection from applying the Scrimgeour discount twice before the next
    /// redeploy.
    /// </summary>
    bool ScrimCostCorrected;
    int BaseAttackNum;

    /// <summary>
    /// Effect anchors indexed by operator slot, so there must be an entry for every slot that can
    /// trigger an effect.
    /// </summary>
    public Transform[] EffPos = new Transform[5];

    void Start ()
    {
        OC = GetComponent<OperatorChecker>();
        BM = GetComponent<BattleManager>();
        UIE = GetComponent<UIEffect>();
        FOM = GetComponent<FieldObjManager>();
        OutbreakEffect();
    }

    void Update ()
    {
        for (int i = 0; OC.Operators.Length > i; i++)
        {
            // Each Anuschka.H in the roster adds the frame time, so two copies would make the
            // timer run twice as fast.
            if (OC.Operators[i].OpeName == "Anuschka.H")
            {
                AnuschkaTimer += Time.deltaTime;
            }
        }
    }

    //勃発して展開する1回だけ効果
    void OutbreakEffect()
    {
        for (int i = 0; OC.Operators.Length > i; i++)
        {
            // Runs once from Start. Each Beaver, Capuchin or Bolas adds 15 RP, so all three give
            // 45.
            if (OC.Operators[i].OpeName == "Beaver" ||
                OC.Operators[i].OpeName == "Capuchin" ||
                OC.Operators[i].OpeName == "Bolas")
            {
                BM.PlusRP(15);
            }
            if (OC.Operators[i].OpeName == "Godspeed")
            {
                GodStay = true;
            }
        }
    }

    //攻撃時の与火力補正
    public int FireValueCorrection(int OpeNumber, int FireType)
    {
        // The name blocks assign FVC rather than add to it, and each tests a different name, so
        // only the firer's own block sets it unless the loop below overrides it.
        float FVC = 0;
        int infantryCount = CombatUnitTypeCounter(0);
        int vehicleCount = CombatUnitTypeCounter(1);
        int aircraftCount = CombatUnitTypeCounter(2);

        //キドダ
        if (OC.Operators[OpeNumber].OpeName == "MacLeod" && BM.BattleUnitNum > 1)
        {
            if (FireType == 0 || FireType == 1)
            {
                // Example: two infantry units engaged with FirePower 50 give 2 * 20 = 40.
                FVC = infantryCount * (OC.Operators[OpeNumber].FirePower[FireType] * 0.4f);
            }
        }

        //ブロマン
        if (OC.Operators[OpeNumber].OpeName == "Broman")
        {
            // The check comes before the increment, so the count climbs 99.5 then 100 and stops.
            // Calls with FireType 2 still raise it but get no bonus.
            if (BromanFireCount < 100)
            {
                BromanFireCount += 0.5f;
            }

            if (FireType == 0 || FireType == 1)
            {
                FVC = BromanFireCount;
            }
        }

        //ハグロモフ
        if (OC.Operators[OpeNumber].OpeName == "Haguromorph")
        {
            // The int overload of Random.Range excludes the maximum, so rnd is 0 to 20 and the
            // 7.5x burst comes 1 time in 21.
            int rnd = Random.Range(0, 21);
            if (rnd == 1)
            {
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 7.5f;
            }
        }

        //スーリヴァン
        if (OC.Operators[OpeNumber].OpeName == "Sullivan")
        {
            if (FireType == 0 || FireType == 2)
            {
                FVC = SullivanFire;
            }
        }

        //アヌシュカ
        if (OC.Operators[OpeNumber].OpeName == "Anuschka.H" && FireType == 1)
        {
            if (aircraftCount > 0)
            {
                // Example: FirePower 40 with 2 aircraft in combat gives 40 * 1.5 = 60.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * (0.75f * aircraftCount);
            }
        }

        //サモレンコ
        if (OC.Operators[OpeNumber].OpeName == "Samolenko" && BM.BattleUnitNum > 1)
        {
            if (FireType == 1 || FireType == 0)
            {
                // Example: 3 units engaged and FirePower 40 give 3 * 10 = 30.
                FVC = BM.BattleUnitNum * (OC.Operators[OpeNumber].FirePower[FireType] * 0.25f);
            }
        }

        //ウエストブルック
        if (OC.Operators[OpeNumber].OpeName == "Westbrook")
        {
            if (vehicleCount > 0 && aircraftCount > 0)
            {
                // The full FirePower is added for any FireType, but only when a vehicle and an
                // aircraft are both in combat.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 1f;
            }
        }

        //ホージョー
        if (OC.Operators[OpeNumber].OpeName == "Houjo" && BM.BattleUnitNum == 1)
        {
            // Houjo fighting alone gets +75%, e.g. FirePower 40 gives 30.
            FVC = OC.Operators[OpeNumber].FirePower[FireType] * 0.75f;
        }

        //ホーネット
        if (OC.Operators[OpeNumber].OpeName == "Hornet" && BM.BattleEnemyNum > 1)
        {
            if (FireType == 1 || FireType == 0)
            {
                // Example: FirePower 50 against 3 enemies gives 50 * 0.4 * 3 = 60.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 0.4f * BM.BattleEnemyNum;
            }
        }

        //オルティス
        if (OC.Operators[OpeNumber].OpeName == "Ortiz" && BM.BattleEnemyNum > 1)
        {
            if (FireType == 1 || FireType == 2)
            {
                // The first enemy is not counted: FirePower 50 against 3 enemies gives 50 * 0.8 =
                // 40.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * (0.4f * (BM.BattleEnemyNum - 1));
            }
        }

        //カーミンバロン
        if (OC.Operators[OpeNumber].OpeName == "CarmineBaron")
        {
            // Uses damage banked by CulculatedDamage while in Logistics; EmDamaged clears the bank.
            FVC = DamageBank * 0.25f;
        }

        //ノクト
        if (OC.Operators[OpeNumber].OpeName == "Nyctocuda")
        {
            // Uses kills of the matching type: FirePower 50 with 5 such kills gives 20, and with
            // no kills it gives 0.
            FVC = OC.Operators[OpeNumber].FirePower[FireType] * 0.08f * NyctoFires[FireType];
        }

        //ロンバルド
        if (OC.Operators[OpeNumber].OpeName == "Lombardo")
        {
            if (FireType == 0)
            {
                // Each earlier Lombardo death adds 20% of FirePower, e.g. 2 deaths at FirePower 50
                // give 20.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 0.2f * LombardoDeathCount;
            }
        }

        //ガリスタ
        if (OC.Operators[OpeNumber].OpeName == "GhristaChan")
        {
            if (FireType == 1)
            {
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 0.2f * GhristaDeathCount;
            }
        }

        //ゴッドスピード
        if (OC.Operators[OpeNumber].OpeName == "Godspeed")
        {
            if (!GodFirstFire)
            {
                // Triple FirePower until GodFirstFire is set by a hit or a base attack.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 3;
            }
        }

        //リヒター
        if (OC.Operators[OpeNumber].OpeName == "Richter")
        {
            if (BM.UC[OpeNumber].BaseAttack)
            {
                // Reads the firer's own unit flag, so Richter gets the bonus only while its unit
                // has BaseAttack set.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * 1f;
            }
        }

        //スクリー
        if (OC.Operators[OpeNumber].OpeName == "Scrimgeour")
        {
            if (FireType == 1 || FireType == 2)
            {
                // Each redeploy adds 15%, so the 20-redeploy cap reaches 3x FirePower.
                FVC = OC.Operators[OpeNumber].FirePower[FireType] * (0.15f * ScrimScrambleCount);
            }
        }

        ///////////////行動中効果/////////////
        for (int i = 0; i < BM.UC.Length; i++)
        {
            //ミッドナイトライン
            if (OC.Operators[i].OpeName == "MidnightStar" && BM.UC[i].UnitHP < OC.Operators[i].HP / 2)
            {
                // Any MidnightStar below half its operator HP replaces FVC with the firing
                // operator's full FirePower, whichever operator is firing.
                if (FireType == 1 || FireType == 2)
                {
                    FVC = OC.Operators[OpeNumber].FirePower[FireType] * 1f;
                }
            }

            //リヒター
            if (OC.Operators[i].OpeName == "Richter" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                // This runs on every fire call. While any unit has BaseAttack, a Combat Richter's
                // cost is set to half DefaultCost by integer division, e.g. 45 becomes 22. The
                // effect plays only when the cost was still above half, and EndCombatCorrection
                // restores it.
                BaseAttackNum = BaseAttackCounter();
                if (BaseAttackNum > 0)
                {
                    if (OC.Cost[i] > OC.Operators[i].DefaultCost / 2)
                    {
                        UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                    }
                    OC.Cost[i] = OC.Operators[i].DefaultCost / 2;
                    BM.SetCostUI();
                }
            }
        }

        // The cast truncates: Broman at 1.5 returns 1.
        return (int)FVC;
    }

    //被攻撃時効果
    public void EmDamaged(int OpeNumber)
    {
        // A hit on this operator's unit empties the CarmineBaron bank, spends the Godspeed opening
        // shot and adds 0.4 to White's count.
        if (OC.Operators[OpeNumber].OpeName == "CarmineBaron")
        {
            DamageBank = 0;
        }
        if (OC.Operators[OpeNumber].OpeName == "Godspeed")
        {
            GodFirstFire = true;
        }
        if (OC.Operators[OpeNumber].OpeName == "White")
        {
            WhiteBattleCount += 0.4f;
        }
    }

    //本営から被攻撃時効果
    public void EmBaseDamaged(int OpeNumber)
    {
        // An attack on the base spends Godspeed's opening shot just as a direct hit does.
        if (OC.Operators[OpeNumber].OpeName == "Godspeed" && !GodFirstFire)
        {
            GodFirstFire = true;
        }
    }

    //戦地被ダメージ補正
    public float DamageValueCorrection(int opesNumber, int DamageType)
    {
        // The multiplier starts at 1 and the factors multiply together: a Combat Neukomm and Mason
        // against DamageType 0 give 0.4 * 0.6 = 0.24. The loop's supporters affect whichever unit
        // is hit, while the blocks after it check only the hit unit's operator.
        float DVC = 1;
        int rnd = 0;

        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //ネコム
            if (OC.Operators[i].OpeName == "Neukomm" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 0)
            {
                DVC *= 0.4f;
            }

            //クラ
            if (OC.Operators[i].OpeName == "Cras" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                BM.BattleEnemyNum > 1)
            {
                // Example: 3 enemies give 0.55, and 6 or more are floored at 0.2.
                float crasV = (1 - BM.BattleEnemyNum * 0.15f);
                if (crasV <= 0.2f)
                {
                    crasV = 0.2f;
                }
                DVC *= crasV;
            }

            //ヴァンインペ
            if (OC.Operators[i].OpeName == "VanImpe" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 1)
            {
                DVC *= 0.7f;
            }

            //メイソン
            if (OC.Operators[i].OpeName == "Mason" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 0)
            {
                DVC *= 0.6f;
            }

            //ジャッシュ
            if (OC.Operators[i].OpeName == "Just" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 0)
            {
                DVC *= 0.6f;
            }

            //ティグアー
            if (OC.Operators[i].OpeName == "Tiger" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 1)
            {
                DVC *= 0.6f;
            }

            //カーミンバロン
            if (OC.Operators[i].OpeName == "CarmineBaron" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                DamageType == 1)
            {
                DVC *= 0.7f;
            }

            //アルブレヒト
            if (OC.Operators[i].OpeName == "Albrecht.H" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                if (DamageType == 1 || DamageType == 2)
                {
                    int aircraftCount = CombatUnitTypeCounter(2);
                    // Example: 2 aircraft in combat give 0.6. No floor is applied here.
                    DVC *= 1 - aircraftCount * 0.2f;
                }
            }

            //ユニ
            if (OC.Operators[i].OpeName == "Unitychan" && 
                OC.Activate[i] == OperatorChecker.Act.Combat && 
                BM.BattleUnitNum > 1)
            {
                // Example: 3 units engaged give 1 - 0.24 = 0.76.
                DVC *= 1 - BM.BattleUnitNum * 0.08f;
            }

            //ウエストブルック
            if (OC.Operators[i].OpeName == "Westbrook" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // rnd is 0 to 19, so the odds are 1 in 20. Once DVC is 0, later multiplications
                // keep it 0, though later blocks still run their RP and effect side effects.
                rnd = Random.Range(0, 20);
                if (rnd == 0)
                {
                    DVC = 0;
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                }
            }

            //マクレラン
            if (OC.Operators[i].OpeName == "McClellan" &&
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // 1 hit in 20 gives 5 RP, and DVC is left unchanged.
                rnd = Random.Range(0, 20);
                if (rnd == 0)
                {
                    BM.PlusRP(5);
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                }
            }
        }

        //キャウダ
        if (OC.Operators[opesNumber].OpeName == "Kaitoda" && BM.BattleUnitNum < 5)
        {
            // Fewer units means less damage: 1 unit gives 1 - 4 * 0.175 = 0.3, and 4 units give
            // 0.825.
            DVC *= 1 - (5 - BM.BattleUnitNum) * 0.175f;
        }

        //ミッドナイトスター
        if (OC.Operators[opesNumber].OpeName == "MidnightStar" && BM.UC[opesNumber].UnitHP < OC.Operators[opesNumber].HP / 2)
        {
            DVC *= 0.7f;
        }

        //ブラッドショー
        if (OC.Operators[opesNumber].OpeName == "Bradshaw")
        {
            // rnd is 0 to 9, so 1 hit in 10 grants 3 RP.
            rnd = Random.Range(0, 10);
            if (rnd == 0)
            {
                BM.PlusRP(3);
                UIE.PlayEffect(0, EffPos[opesNumber].position.x, EffPos[opesNumber].position.y);
            }
        }

        //ホージョー
        if (OC.Operators[opesNumber].OpeName == "Houjo" && BM.BattleUnitNum == 1)
        {
            // Houjo fighting alone blocks all damage 1 time in 5.
            rnd = Random.Range(0, 5);
            if (rnd == 0)
            {
                DVC = 0;
            }
        }

        return DVC;

    }

    //自拠点攻撃のダメージ補正
    public float OwnFHQDamageValueCorrection()
    {
        // Each Logistics Candleman multiplies by 1 - 0.2 per defeated slot, so 2 defeated slots
        // give 0.6.
        float DVC = 1;
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            if (OC.Operators[i].OpeName == "Candleman" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                int defeatedCount = DefeatedCounter();
                if (defeatedCount > 0)
                {
                    DVC *= 1 - defeatedCount * 0.2f;
                }
            }
        }
        return DVC;
    }

    //与ダメージの算出後の効果
    public void CulculatedDamage(int cDamage)
    {
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            if (OC.Operators[i].OpeName == "CarmineBaron" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Every Logistics CarmineBaron adds the whole damage, so duplicate names bank it twice.
                DamageBank += cDamage;
            }
        }
    }

    //ROGロジ数値補正
    public float LogsValueCorrection(int OpesNumber)
    {
        // These blocks assign rather than add, and each tests a different name, so only the
        // operator's own rule decides the value.
        float LVC = 0;
        int activateCount = 0;

        //クラ
        if (OC.Operators[OpesNumber].OpeName == "Cras")
        {
            activateCount = ActivateCounter("Logistics");
            // Example: 2 operators in Logistics with Logistics 100 give 3 * 0.007 * 100 = 2.1.
            LVC = (5 - activateCount) * 0.007f * OC.Operators[OpesNumber].Logistics;
        }

        //サモレンコ
        if (OC.Operators[OpesNumber].OpeName == "Samolenko")
        {
            activateCount = ActivateCounter("Logistics");
            // Example: 3 operators in Logistics with Logistics 100 give 1.65.
            LVC = activateCount * 0.0055f * OC.Operators[OpesNumber].Logistics;
        }

        //ケイタダ
        if (OC.Operators[OpesNumber].OpeName == "Kaitoda" && BM.RP < 60)
        {
            // Example: RP 20 with Logistics 100 gives 40 * 100 * 0.0025 = 10.
            LVC = (60 - BM.RP) * OC.Operators[OpesNumber].Logistics * 0.0025f;
        }

        //アヌシュカ
        if (OC.Operators[OpesNumber].OpeName == "Anuschka.H")
        {
            // Example: Logistics 100 with a 60-second timer gives 100 * 45 * 0.002 = 9, which is
            // clamped to 8.
            LVC = OC.Operators[OpesNumber].Logistics * (AnuschkaTimer * 0.75f) * 0.002f;
            if (LVC > 8)
            {
                LVC = 8;
            }
        }

        //スーリヴァン
        if (OC.Operators[OpesNumber].OpeName == "Sullivan" && BM.RP > 50)
        {
            // Example: RP 100 with Logistics 100 gives 2. The cap is 9.
            LVC = BM.RP * OC.Operators[OpesNumber].Logistics * 0.0002f;
            if (LVC > 9)
            {
                LVC = 9;
            }
        }

        //ベイリー
        if (OC.Operators[OpesNumber].OpeName == "Bailey")
        {
            // Example: 34 kills give 10.2, which is clamped to 10.
            LVC = DestroyCount * 0.3f;
            if (LVC >= 10)
            {
                LVC = 10;
            }
        }

        //オルティス
        if (OC.Operators[OpesNumber].OpeName == "Ortiz")
        {
            // It takes 250 Ortiz charges to reach the cap of 20.
            LVC = OrtizLogCount * 0.08f;
            if (LVC >= 20)
            {
                LVC = 20;
            }
        }

        //ミッドナイトスター
        if (OC.Operators[OpesNumber].OpeName == "MidnightStar" && 
            (float)BM.OwnFHQ_HP / (float)BM.OwnFHQ_DefaultHP <= 0.3f)
        {
            // The float casts keep the ratio from becoming integer division. Once the HQ is at 30%
            // or less, the value is a flat 6.
            LVC = 6;
        }

        return LVC;

    }

    //ロジチャージ時のロジ値補正
    public int LogsChargeCorrection(int OpesNum)
    {
        int CorrectionValue = 0;

        //ハグロモフ
        if (OC.Operators[OpesNum].OpeName == "Haguromorph")
        {
            // rnd is 0 to 99, and 0 to 4 pass, so the odds are 5 in 100.
            int rnd = Random.Range(0, 100);
            if (rnd >= 0 && rnd <= 4)
            {
                CorrectionValue = 100;
                UIE.PlayEffect(1, EffPos[OpesNum].position.x, EffPos[OpesNum].position.y);
            }
        }

        //オルティス
        if (OC.Operators[OpesNum].OpeName == "Ortiz")
        {
            // This adds nothing to this charge. The count pays off later through
            // LogsValueCorrection.
            OrtizLogCount++;
        }

        //MS
        if (OC.Operators[OpesNum].OpeName == "Candleman")
        {
            int defeatedCount = DefeatedCounter();
            if (defeatedCount > 0)
            {
                // Example: 3 defeated slots give (int)4.5 = 4.
                CorrectionValue = (int)(defeatedCount * 1.5f);
            }
        }

        return CorrectionValue;

    }

    //再編成速度補正
    public float RegroupSpeedCorrection(UnitController.uType UnitType)
    {
        float RSC = 0f;
        // The bonuses add up across slots, so two Logistics Neukomm give +8 for infantry.
        // Unitychan helps every unit type, and Lombardo counts only while Defeated.
        for (int i = 0; i < OC.Activate.Length; i++)
        {
            if (OC.Activate[i] == OperatorChecker.Act.Logistics && OC.Operators[i].OpeName == "Neukomm" && UnitType == UnitController.uType.Infantory)
            {
                RSC += 4f;
            }

            if (OC.Activate[i] == OperatorChecker.Act.Logistics && OC.Operators[i].OpeName == "Bradshaw" && UnitType == UnitController.uType.Vehicle)
            {
                RSC += 4f;
            }

            if (OC.Activate[i] == OperatorChecker.Act.Logistics && OC.Operators[i].OpeName == "Unitychan")
            {
                RSC += 2f;
            }

            if (OC.Activate[i] == OperatorChecker.Act.Defeated && OC.Operators[i].OpeName == "Lombardo")
            {
                RSC += 3f;
            }
        }
        return RSC;
    }

    //補給の補正効果
    public void ReturnCorrection(int OpesNum)
    {
        //ガリスタ
        if (OC.Operators[OpesNum].OpeName == "GhristaChan")
        {
            // rnd is 0 or 1, so 20 RP comes half the time.
            int rnd = Random.Range(0, 2);
            if (rnd == 0)
            {
                BM.PlusRP(20);
                UIE.PlayEffect(1, EffPos[OpesNum].position.x, EffPos[OpesNum].position.y);
            }
        }

        //ゴッドスピード
        if (OC.Operators[OpesNum].OpeName == "Godspeed")
        {
            // A supply return gives Godspeed back its opening shot.
            GodFirstFire = false;
            GodStay = true;
        }
    }

    //再編成時の補正効果
    public void DispatchCorrection(int OpesNum, int DispatchCost)
    {

        // OpesNum is the unit being redeployed and DispatchCost is its cost. Logistics supporters
        // refund RP according to that unit's type.
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //ホーネット
            if (OC.Operators[i].OpeName == "Hornet" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Applies to any type, truncated: a cost of 50 refunds 7.
                BM.PlusRP((int)(DispatchCost * 0.15f));
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }

            //キドダ
            if (OC.Operators[i].OpeName == "MacLeod" && 
                OC.Operators[OpesNum].OperatorType == OperatorState.OprType.Infantry && 
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Infantry only, 35%: a cost of 50 refunds 17.
                BM.PlusRP((int)(DispatchCost * 0.35f));
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }

            //ヴァンインペ
            if (OC.Operators[i].OpeName == "VanImpe" &&
                OC.Operators[OpesNum].OperatorType == OperatorState.OprType.Vehicle &&
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                BM.PlusRP((int)(DispatchCost * 0.3f));
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }

            //アルブレヒト
            if (OC.Operators[i].OpeName == "Albrecht.H" &&
                OC.Operators[OpesNum].OperatorType == OperatorState.OprType.Aircraft &&
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                BM.PlusRP((int)(DispatchCost * 0.25f));
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }

            //ジャッシュ
            if (OC.Operators[i].OpeName == "Just" &&
                OC.Operators[OpesNum].OperatorType == OperatorState.OprType.Infantry &&
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Cost floor is 10; after each infantry redeploy, Just cuts 8 off its own cost
                // and clamps it to 10.
                if (OC.Cost[i] != 10)
                {
                    OC.Cost[i] = OC.Cost[i] - 8;
                    if (OC.Cost[i] < 10)
                    {
                        OC.Cost[i] = 10;
                    }
                    BM.SetCostUI();
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                }
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }
        }

        //ゴッドスピード
        if (OC.Operators[OpesNum].OpeName == "Godspeed")
        {
            // Godspeed gives up GodStay only while its opening shot is unspent.
            if (!GodFirstFire)
            {
                GodStay = false;
            }
        }

        //スーリヴァン
        if (OC.Operators[OpesNum].OpeName == "Sullivan")
        {
            // Example: RP 150 stores 150, and RP 250 is capped to 200.
            SullivanFire = BM.RP * 1;
            if (SullivanFire > 200)
            {
                SullivanFire = 200;
            }
        }

        //スクリー
        if (OC.Operators[OpesNum].OpeName == "Scrimgeour")
        {
            if (ScrimScrambleCount < 20)
            {
                ScrimScrambleCount++;
            }
            // Redeploying resets the Logistics discount, so StartCombatCorrection may apply it once
            // more.
            OC.Cost[OpesNum] = OC.Operators[OpesNum].DefaultCost;
            BM.SetCostUI();
            ScrimCostCorrected = false;
        }

        //ジャッシュ
        if (OC.Operators[OpesNum].OpeName == "Just")
        {
            // Redeploying Just undoes its earlier cuts by restoring DefaultCost.
            OC.Cost[OpesNum] = OC.Operators[OpesNum].DefaultCost;
            BM.SetCostUI();
        }

        //アヌシュカ
        AnuschkaTimer -= 30;
        // Every dispatch of any operator takes 30 seconds off the Anuschka timer, clamped at 0,
        // which lowers her logistics bonus.
        if (AnuschkaTimer < 0)
        {
            AnuschkaTimer = 0;
        }
    }

    //撤退補給補正
    public float RetreatReturn(int OpesNum)
    {
        // Share refunded on retreat; one or more Logistics Mason raise it to 0.75, and extra Masons do
        // not stack.
        float ReturnRate = 0.5f;
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //メイソン
            if (OC.Operators[i].OpeName == "Mason" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                ReturnRate = 0.75f;
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }
        }
        //ゴッドスピード
        if (OC.Operators[OpesNum].OpeName == "Godspeed")
        {
            // A retreat gives Godspeed back its opening shot, just as a supply return does.
            GodFirstFire = false;
            GodStay = true;
        }
        return ReturnRate;
    }

    //撤退回復値補正
    public int RetreatReturnValue(int OpesNum)
    {
        int value = 0;
        if (OC.Operators[OpesNum].OpeName == "White")
        {
            // Example: 6 hits give about 2.4, which pays 2, and the fraction is lost when the
            // count is cleared.
            value = (int)WhiteBattleCount;
            WhiteBattleCount = 0;
            UIE.PlayEffect(1, EffPos[OpesNum].position.x, EffPos[OpesNum].position.y);
        }
        return value;
    }

    //部隊撃破時補正
    public void DeathCorrection(int DeadUnitNum, UnitController.uType DeadUnitType)
    {
        // DeadUnitNum is the slot whose unit died. Supporters in every slot react to each death.
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //ティグアー
            if (DeadUnitType == UnitController.uType.Vehicle &&
                OC.Operators[i].OpeName == "Tiger" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                BM.PlusRP(15);
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }
            //ノクト
            if (DeadUnitType == UnitController.uType.Aircraft &&
                OC.Operators[i].OpeName == "Nyctocuda" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                BM.PlusRP(20);
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }
            //ホージョー
            if (OC.Operators[i].OpeName == "Houjo" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Example: a cost of 60 becomes 50, then 38, then 30 as the step grows 10, 12, 14.
                // Once the cost is at 30 the step stops growing.
                if (OC.Cost[i] != 30)
                {
                    OC.Cost[i] = OC.Cost[i] - HoujoFriendDeathCount;
                    if (OC.Cost[i] < 30)
                    {
                        OC.Cost[i] = 30;
                    }
                    BM.SetCostUI();
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                    HoujoFriendDeathCount += 2;
                }
            }
            //Ｍａｎｃａｎｄｌｅ
            if (OC.Operators[i].OpeName == "Candleman")
            {
                if (OC.Activate[i] == OperatorChecker.Act.Combat)
                {
                    // Half the dead operator's base Cost, truncated (35 gives 17), except when
                    // Candleman itself died.
                    int value = (int)(OC.Operators[DeadUnitNum].Cost * 0.5f);
                    if (OC.Operators[DeadUnitNum].OpeName != "Candleman")
                    {
                        BM.PlusRP(value);
                        UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
                    }
                }
                else if (OC.Activate[i] == OperatorChecker.Act.Logistics)
                {
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                }
            }

        }

        //ガリスタちゃん
        if (OC.Operators[DeadUnitNum].OpeName == "GhristaChan")
        {
            // These counts raise the GhristaChan and Lombardo fire bonuses.
            GhristaDeathCount++;
        }

        //ロンバルド
        if (OC.Operators[DeadUnitNum].OpeName == "Lombardo")
        {
            LombardoDeathCount++;
        }

        //ワイト
        if (OC.Operators[DeadUnitNum].OpeName == "White")
        {
            WhiteBattleCount = 0;
        }
    }

    //敵撃破時補正
    public void DestroyCorrection(EnemyController.EmType DeadEmType)
    {
        // Every kill counts toward DestroyCount whatever the roster.
        if (DestroyCount < 999)
        {
            DestroyCount++;
        }
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //ベイリー
            if (OC.Operators[i].OpeName == "Bailey" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                BM.PlusRP(2);
                UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
            }

            //ライプニッツ
            if (DeadEmType == EnemyController.EmType.Vehicle && 
                OC.Operators[i].OpeName == "Leibniz" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                BM.PlusRP(10);
                UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
            }
            if (DeadEmType == EnemyController.EmType.Vehicle && 
                OC.Operators[i].OpeName == "Leibniz" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                // Example: a cost of 28 becomes 23, then 18, then is clamped to 15.
                if (OC.Cost[i] != 15)
                {
                    OC.Cost[i] = OC.Cost[i] - LeibnitzCount;
                    if (OC.Cost[i] < 15)
                    {
                        OC.Cost[i] = 15;
                    }
                    BM.SetCostUI();
                    UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
                }
            }

            //マクレラン
            if (DeadEmType == EnemyController.EmType.Infantory && 
                OC.Operators[i].OpeName == "McClellan" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                BM.PlusRP(5);
                UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
            }

            //ワイト
            if (OC.Operators[i].OpeName == "White" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                // Each kill with White in Combat subtracts 3 from FOM.EmSpawnTimer.
                FOM.EmSpawnTimer -= 3;
                UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
            }

            //ノクト
            if (OC.Operators[i].OpeName == "Nyctocuda" && OC.Activate[i] == OperatorChecker.Act.Combat)
            {
                // Index 0, 1 and 2 match the FireType read in FireValueCorrection.
                if (DeadEmType == EnemyController.EmType.Infantory)
                {
                    NyctoFires[0]++;
                }
                if (DeadEmType == EnemyController.EmType.Vehicle)
                {
                    NyctoFires[1]++;
                }
                if (DeadEmType == EnemyController.EmType.Aircraft)
                {
                    NyctoFires[2]++;
                }
                UIE.PlayEffect(0, EffPos[i].position.x, EffPos[i].position.y);
            }
        }
    }

    //戦地展開時の展開済み部隊補正
    public void StartCombatCorrection()
    {
        // Counts both sides. With 4 or more, Scrimgeour's cost drops to 80% once per redeploy,
        // e.g. DefaultCost 45 becomes 36.
        int entryUnitNum = BM.BattleUnitNum + BM.BattleEnemyNum;
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //スクリー
            if (OC.Operators[i].OpeName == "Scrimgeour" && entryUnitNum >= 4 && !ScrimCostCorrected &&
                OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                ScrimCostCorrected = true;
                OC.Cost[i] = (int)(OC.Operators[i].DefaultCost * 0.8f);
                BM.SetCostUI();
                UIE.PlayEffect(1, EffPos[i].position.x, EffPos[i].position.y);
            }
        }
    }

    //戦闘終了時かつ残行動消費時の補正
    public void EndCombatCorrection()
    {
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            //リヒター
            if (OC.Operators[i].OpeName == "Richter")
            {
                // Once no unit has BaseAttack, Richter's cost returns to DefaultCost, undoing the
                // halving in FireValueCorrection.
                BaseAttackNum = BaseAttackCounter();
                if (BaseAttackNum == 0)
                {
                    OC.Cost[i] = OC.Operators[i].DefaultCost;
                    BM.SetCostUI();
                }
            }
        }
    }

    int ActivateCounter(string ActName)
    {
        // Only "Logistics" is recognised, so any other string returns 0.
        int count = 0;
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            if (ActName == "Logistics" && OC.Activate[i] == OperatorChecker.Act.Logistics)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// TypeNum 0, 1, 2 mean infantry, vehicle, aircraft; only units with Combat set are counted.
    /// </summary>
    int CombatUnitTypeCounter(int TypeNum)
    {
        int count = 0;
        // Walks OC.Operators.Length but reads BM.UC with the same index. A TypeNum outside 0 to 2
        // gives 0.
        for (int i = 0; i < OC.Operators.Length; i++)
        {
            if (TypeNum == 0 && BM.UC[i].Combat == true && BM.UC[i].UnitType == UnitController.uType.Infantory)
            {
                count++;
            }
            if (TypeNum == 1 && BM.UC[i].Combat == true && BM.UC[i].UnitType == UnitController.uType.Vehicle)
            {
                count++;
            }
            if (TypeNum == 2 && BM.UC[i].Combat == true && BM.UC[i].UnitType == UnitController.uType.Aircraft)
            {
                count++;
            }
        }
        return count;
    }

    int BaseAttackCounter()
    {
        int counter = 0;
        // Counts every unit with BaseAttack set, whichever operator it belongs to.
        for (int i = 0; i < BM.UC.Length; i++)
        {
            if (BM.UC[i].BaseAttack)
            {
                counter++;
            }
        }
        return counter;
    }

    int DefeatedCounter()
    {
        int counter = 0;
        // Walks BM.UC.Length but reads OC.Activate with the same index.
        for (int i = 0; i < BM.UC.Length; i++)
        {
            if (OC.Activate[i] == OperatorChecker.Act.Defeated)
            {
                counter++;
            }
        }
        return counter;
    }
}

/*
 * Holds one stage's settings on a component: its type and number, base HP, field and weather
 * flags, timer, enemy order and spawn intervals, flak tower fire, and rewards. ResultManager reads
 * StageType, StageNumber, RewardEXP, RewardOperator and GetOpeProbability.
 */
using UnityEngine;

public class StageSetting : MonoBehaviour {


    public Stage StageType;
    /// <summary>
    /// For aggressor stages, ResultManager compares this with DM.AggressorProgression.
    /// </summary>
    public int StageNumber;

    public int OwnFHQHP;
    public int EnemyFHQHP;
    public float ChangePerB = 50;
    public int FieldImageNum;
    public bool Storm = false;
    public bool SandStorm = false;

    //タイマー機能
    public int TimeLimit;
    public bool TimeUpLose;
    public bool NoEnemy;
    public bool UseCycleB;
    public int AddStartResource;
    public bool FlakTower;
    public int TowerFire = 5000;
    public bool UseTowerSubPoint;
    public float TowerFireInterval = 10;

    //test編成用
    public int[] EnemyOrder;
    public float[] EnemyIntervalsA;
    public float[] EnemyIntervalsB;

    //戦果登録
    public int RewardEXP = 15;

    /// <summary>
    /// Operator index used in OM.OpeList, DM.GetOpeList and the icon prefabs.
    /// </summary>
    public int RewardOperator;
    /// <summary>
    /// Percent chance of the drop out of 100: 0 never drops and 100 or more always drops.
    /// </summary>
    public int GetOpeProbability = 30;
    public string[] StageInfo = new string[5];

    public enum Stage
    {
        Campaign,
        Aggressor
    }
}

/*
 * Drives the game from the main menu into battles and checks the numbers that team doctrines, the
 * flak tower and the result screen produce. OC and Doc look up the live OperatorChecker and
 * DoctrineManager on every access, and most tests then set battle state by hand (unit counts,
 * Activate states, RP) before reading a correction. Win goes through GameTest.ToBattle, forces one
 * headquarters' HP to zero and waits into the Result scene. Each test runs on its own temporary
 * save folder, so progression and EXP start from the opening's values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DoctrineTowerResultTests : GameTest
{
	/// <summary>
	/// Find runs again on every access, so after a scene change these return the instance in the
	/// new scene rather than a stale one.
	/// </summary>
	static OperatorChecker OC { get { return Find<OperatorChecker>(); } }
	static DoctrineManager Doc { get { return Find<DoctrineManager>(); } }
	/// <summary>
	/// Base value that the expected corrections scale: entry `type` of FirePower for the operator
	/// held at index `slot` of OC.Operators.
	/// </summary>
	static int Fire(int slot, int type) { return OC.Operators[slot].FirePower[type]; }

	[Fact]
	public void DoctrinesOfTheTeamTakeEffectInABattleFromTheMenu()
	{
		var bm = ToBattle(4);
		// ビーバー、カプチン、ボーラスで +15 ずつ、ゴッドスピードで全軍の進軍が倍速
		Assert.Equal(30 + 45, bm.RP);
		Assert.True(Doc.GodStay);
		// One second of frames after pressing the first deploy button lets unit 0 march.
		Run("BattleManager.InputOpeButton 0", "wait 1");
		// Start x of 100 plus one second at 1280/25 = 51.2 per second, times two factors of 2,
		// gives 304.8; precision 0 compares after rounding to whole units.
		Assert.Equal(100 + 1280 / 25f * 2 * 2, Obj("Unit0").transform.position.x, 0);
	}

	[Fact]
	public void FireCorrections()
	{
		// The third argument replaces Team0, so slots 0 to 4 hold operators 11, 4, 12, 13 and 0.
		var bm = ToBattle(4, null, new[] { 11, 4, 12, 13, 0 });
		bm.BattleUnitNum = 1;
		// With a single unit in battle, slot 0 gets 0.75 of its fire; the expected values use an
		// int cast, so fractions are truncated.
		Assert.Equal((int)(Fire(0, 0) * 0.75f), Doc.FireValueCorrection(0, 0));
		bm.BattleUnitNum = 2;
		// With two units in combat, slot 0's bonus drops to 0 while slot 1's becomes 2 × 0.4 of
		// its fire.
		bm.UC[0].Combat = bm.UC[1].Combat = true;
		Assert.Equal(0, Doc.FireValueCorrection(0, 0));
		Assert.Equal((int)(2 * (Fire(1, 0) * 0.4f)), Doc.FireValueCorrection(1, 0));
		bm.BattleEnemyNum = 3;
		// The enemy count scales slot 2: with fire 50, 50 × 0.4 × 3 = 60.
		Assert.Equal((int)(Fire(2, 1) * 0.4f * 3), Doc.FireValueCorrection(2, 1));
		Assert.Equal((int)(Fire(3, 2) * (0.4f * 2)), Doc.FireValueCorrection(3, 2));
		// Slot 3 has a bonus only for fire type 2; its type 0 stays 0.
		Assert.Equal(0, Doc.FireValueCorrection(3, 0));
	}

	[Fact]
	public void DamageCorrections()
	{
		var bm = ToBattle(4, null, new[] { 21, 22, 29, 24, 0 });
		var oc = OC;
		// Slots 2 and 4 keep their Activate state; only 0, 1 and 3 count as in combat.
		oc.Activate[0] = oc.Activate[1] = oc.Activate[3] = OperatorChecker.Act.Combat;
		bm.BattleEnemyNum = 2;
		bm.BattleUnitNum = 2;
		// Three factors multiply: 0.4 × 0.7 × 0.6 = 0.168, compared to 4 decimals.
		Assert.Equal(0.4f * 0.7f * 0.6f, Doc.DamageValueCorrection(4, 0), 4);
		Assert.Equal(0.7f, Doc.DamageValueCorrection(4, 1), 4);
		// 0.7 × (1 − 3 × 0.175) = 0.7 × 0.475 = 0.3325.
		Assert.Equal(0.7f * (1 - 3 * 0.175f), Doc.DamageValueCorrection(2, 1), 4);
		oc.Activate[0] = OperatorChecker.Act.Logistics;
		// Taking slot 0 out of combat removes only the 0.4 factor, leaving 0.42.
		Assert.Equal(0.7f * 0.6f, Doc.DamageValueCorrection(4, 0), 4);
	}

	[Fact]
	public void LogisticsAndChargeCorrections()
	{
		var bm = ToBattle(4, null, new[] { 22, 9, 29, 35, 0 });
		var oc = OC;
		Assert.Equal(0f, Doc.LogsValueCorrection(0));
		Assert.Equal(5 * 0.0055f * oc.Operators[1].Logistics, Doc.LogsValueCorrection(1), 3);
		// While slot 4 is active, slot 0's logistics correction is 0; once slot 4 is defeated it
		// becomes 0.007 × its Logistics.
		oc.Activate[4] = OperatorChecker.Act.Defeated;
		Assert.Equal(1 * 0.007f * oc.Operators[0].Logistics, Doc.LogsValueCorrection(0), 3);
		Assert.Equal(1, Doc.LogsChargeCorrection(3));
		bm.RP = 20;
		// At RP 20 the expected factor is 40; at RP 80 the correction falls to 0.
		Assert.Equal(40 * oc.Operators[2].Logistics * 0.0025f, Doc.LogsValueCorrection(2), 3);
		bm.RP = 80;
		Assert.Equal(0f, Doc.LogsValueCorrection(2));
	}

	[Fact]
	public void DispatchAndReturnCorrections()
	{
		var bm = ToBattle(4, null, new[] { 12, 25, 17, 7, 0 });
		// 30 starting RP plus one doctrine's 15.
		Assert.Equal(30 + 15, bm.RP);
		Run("BattleManager.InputOpeButton 4");
		// Deploying slot 4 costs 20 and gives 3 back: 45 − 20 + 3 = 28; slot 1's cost label then
		// reads 22.
		Assert.Equal(45 - 20 + 3, bm.RP);
		Assert.Equal("22", TextOf("Cost1"));
		bm.RP = 150;
		Run("BattleManager.InputOpeButton 3");
		Assert.Equal(110 + 6, bm.RP);
		// After deploying slot 3 from 150 RP (cost 40, refund 6) the type 0 bonus equals the
		// current RP, 116.
		Assert.Equal(116, Doc.FireValueCorrection(3, 0));
		Assert.Equal(0, Doc.FireValueCorrection(3, 1));
		int rp = bm.RP;
		for (int i = 0; i < 30; i++) Doc.ReturnCorrection(2);
		// Thirty calls allow for calls that add nothing; the test only requires some gain and that
		// every gain came in steps of 20.
		Assert.True(bm.RP > rp && (bm.RP - rp) % 20 == 0);
	}

	[Fact]
	public void DeathAndKillCorrections()
	{
		var bm = ToBattle(0, s => s.EnemyOrder = new[] { 1 }, new[] { 26, 11, 33, 34, 32 });
		var oc = OC;
		var fom = Find<FieldObjManager>();
		// 300 RP covers both deployments on the next line.
		bm.RP = 300;
		Run("BattleManager.InputOpeButton 2", "BattleManager.InputOpeButton 4");
		oc.Activate[2] = oc.Activate[4] = OperatorChecker.Act.Combat;
		bm.BattleUnitNum = 2;
		Named("Enemy0").SetActive(true);
		bm.EC[0].Combat = true;
		// One HP makes the following attack a kill.
		bm.EC[0].HP = 1;
		fom.EmSpawnTimer = 5;
		int rp = bm.RP;
		// The kill is expected to add 2 RP, set slot 3's cost label to 40 and cut the enemy spawn
		// timer from 5 to 2.
		bm.UnitAttack(2, 0, 50, 0);
		Assert.Equal(rp + 2, bm.RP);
		Assert.Equal("40", TextOf("Cost3"));
		Assert.Equal(2, fom.EmSpawnTimer, 1);

		Run("BattleManager.InputOpeButton 3");
		bm.UC[3].Combat = true;
		rp = bm.RP;
		// A 100000 hit wipes unit 3, which should switch its order label, give 15 RP back and set
		// slot 1's cost label to 50.
		bm.EnemyAttack(0, 0, 100000, 0);
		Assert.Equal("再編", TextOf("SquadOrder3"));
		Assert.Equal(rp + 15, bm.RP);
		Assert.Equal("50", TextOf("Cost1"));
	}

	[Fact]
	public void FlakTowerIsTakenByThePassingFrontAndItsShotEndsTheBattle()
	{
		// Stage 2 with enemy HQ HP 150 and a one-second tower interval, so a single tower shot can
		// end the battle.
		var bm = ToBattle(2, s => { s.EnemyFHQHP = 150; s.TowerFireInterval = 1; s.EnemyOrder = new[] { 0 }; s.EnemyIntervalsA = new float[] { 100 }; }, new[] { 0, 1, 2, 4, 5 });
		Assert.True(Obj("Tower"));
		Assert.False(Obj("TowerCountdown"));
		// Deploying slot 0 and waiting 5.5 s lets that front pass the tower and take it.
		Run("BattleManager.InputOpeButton 0", "wait 5.5");
		var tc = Find<TowerController>();
		Assert.Equal(TowerController.tControl.Own, tc.TowerControl);
		Assert.True(Obj("TowerCountdown"));
		Assert.Equal(255, Named("TowerOccupationText").GetComponent<UnityEngine.UI.Text>().color.g);
		Run("wait 1.1");
		// 1.1 s after capture the countdown shows FIRE; one second later the shot has taken the
		// enemy HQ to 0 or below and won.
		Assert.Equal("FIRE", TextOf("TowerCountdown"));
		Run("wait 1");
		Assert.True(bm.EmFHQ_HP <= 0);
		Assert.True(GM.Victory);
		Run("wait 1");
		Assert.Equal("Result", Host.SceneName);
	}

	[Fact]
	public void EnemyTakesTheTowerAndItTurnsNeutralWhenBothFrontsAreBack()
	{
		var bm = ToBattle(2, s => { s.TowerFireInterval = 1; s.EnemyOrder = new[] { 0 }; s.EnemyIntervalsA = new float[] { 0.5f }; });
		// Twelve seconds of spawns every 0.5 s let the enemy front reach and take the tower.
		Run("wait 12");
		var tc = Find<TowerController>();
		Assert.Equal(TowerController.tControl.Enemy, tc.TowerControl);
		Run("wait 2.5");
		Assert.True(bm.OwnFHQ_HP < 3000);
		// Stopping spawns and hiding Enemy0 pulls both fronts back, so within 0.1 s the tower
		// turns neutral and its countdown hides.
		Stage(2).NoEnemy = true;
		Obj("Enemy0").SetActive(false);
		Run("wait 0.1");
		Assert.Equal(TowerController.tControl.Neutral, tc.TowerControl);
		Assert.False(Obj("TowerCountdown"));
	}

	[Fact]
	public void TowerIsGoneWithoutFlakTowerAndMovedToItsSubPoint()
	{
		ToBattle(0);
		Assert.False(Obj("Tower"));
		Assert.Null(Find<TowerController>());
		ToBattle(3);
		// On stage 3 the tower is placed at x = 400.
		Assert.Equal(400, Obj("Tower").transform.position.x);
	}

	/// <summary>
	/// Enters the stage, zeroes the enemy HQ for a win or the own HQ for a defeat, and checks that
	/// one second reaches Result; a further 1.1 s passes before callers read result texts or tap.
	/// </summary>
	static void Win(int stage, System.Action<StageSetting> setUp = null, bool victory = true)
	{
		var bm = ToBattle(stage, setUp);
		if (victory) bm.EmFHQ_HP = 0; else bm.OwnFHQ_HP = 0;
		Run("wait 1");
		Assert.Equal("Result", Host.SceneName);
		Run("wait 1.1");
	}

	[Fact]
	public void ResultAddsEXPLevelsUpGrantsTheRewardAndReturnsOnTheSecondTap()
	{
		// 最上位の EXP でも Lv99 で止まり、結果画面はタップを受ける
		Win(0, s => { s.GetOpeProbability = 100; DM.EXPList[4] = GM.EXP_Total[98]; });
		// The operator in slot 4, preset to the top EXP total, stays at Lv99.
		Assert.Equal("Lv99", TextOf("ResultLv4"));
		Assert.Equal("15", TextOf("ResultEXP"));
		Assert.Equal(15, DM.EXPList[0]);
		// Operator 0 goes from 0 to 15 EXP: past the Lv2 total of 11 and 9 short of the Lv3 total
		// of 24.
		Assert.True(Obj("LvUP0"));
		Assert.Equal("Lv2", TextOf("ResultLv0"));
		Assert.Equal("NEXT:9", TextOf("NextEXP0"));
		// With GetOpeProbability 100 the reward is always operator 10.
		string jp = GlobalManager.Singleton.Ope.OpeList[10].JPName;
		Assert.Equal(GlobalManager.Singleton.Ope.OpeList[10].CategoryName_JP + "『" + jp + "』が仲間になった", TextOf("ResultReward"));
		Assert.Equal(2, DM.AllProgression);
		// The first tap keeps the Result scene; only the second returns to the menu.
		Run("ResultManager.TouchResult", "wait 1");
		Assert.Equal("Result", Host.SceneName);
		Run("ResultManager.TouchResult", "wait 1");
		Assert.Equal("MainMenu", Host.SceneName);
		// After a restart the progression, EXP and reward are still there, so the result has
		// already been saved.
		Restart();
		Assert.Equal(2, DM.AllProgression);
		Assert.Equal(15, DM.EXPList[0]);
		Assert.Equal(1, DM.GetOpeList[10]);
	}

	[Fact]
	public void DefeatGivesAnEighthOfTheEXPAndNoRewardOrProgression()
	{
		Win(0, s => s.GetOpeProbability = 100, false);
		// A defeat gives 15 / 8 = 1.875, truncated to 1.
		Assert.Equal("1", TextOf("ResultEXP"));
		Assert.Equal(1, DM.EXPList[0]);
		Assert.False(Obj("LvUP0"));
		Assert.Equal("", TextOf("ResultReward"));
		Assert.Equal(1, DM.AllProgression);
		Run("ResultManager.TouchResult", "wait 1");
		Assert.Equal("MainMenu", Host.SceneName);
	}

	[Fact]
	public void RewardTextForOwnedAndMaximumCommanders()
	{
		// Each case is a fresh Win, so GetOpeList[10] is set in setUp before the battle: 3 copies
		// become 4, while 99 stays at 99.
		foreach (var (owned, text, after) in new[] { (3, "に能力ボーナス！", 4), (99, "に能力ボーナスは最大です。", 99) })
		{
			Win(0, s => { s.GetOpeProbability = 100; DM.GetOpeList[10] = owned; });
			Assert.EndsWith(GlobalManager.Singleton.Ope.OpeList[10].JPName + text, TextOf("ResultReward"));
			Assert.Equal(after, DM.GetOpeList[10]);
		}
	}

	[Fact]
	public void AggressorWinAdvancesAggressorProgressionOnly()
	{
		// Stage 30 is an aggressor stage: it advances AggressorProgression and leaves
		// AllProgression at 1.
		Win(30);
		Assert.Equal(1, DM.AggressorProgression);
		Assert.Equal(1, DM.AllProgression);
		Run("ResultManager.TouchResult", "wait 1", "ResultManager.TouchResult", "wait 1");
		Assert.True(Obj("AggressorCanvas"));
		Assert.False(Obj("ChapterCanvas"));
		Run("MainMenuManager.SetStageSelect 30");
		Assert.Equal("AGGRESSOR 1", Obj("InfoText0").GetComponent<UnityEngine.UI.Text>().text);
		// A later win on stage 1 still leaves AllProgression at 1.
		Win(1);
		Assert.Equal(1, DM.AllProgression);
	}
}

/*
 * Battle behaviour is checked end to end on the stub engine. Each test reaches a battle through
 * ToBattle, with a stage index, optional changes to the stage settings and optional team indices.
 * It then drives the battle with Run steps, which are either "wait" with seconds or a manager
 * method with an argument, and reads back object states, UI texts, component fields and
 * Host.SoundLog. Some tests write battle fields directly, such as RP, UC, EC, Combat and the unit
 * counts, to reach a state without playing up to it. Random outcomes are only checked for a mix of
 * results, never for an exact rate.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : GameTest
{
	static OperatorChecker OC { get { return Find<OperatorChecker>(); } }
	static string SquadOrder(int i) { return TextOf("SquadOrder" + i); }

	[Fact]
	public void BattleStartsWithTheSelectedTeamAndTheStage()
	{
		var bm = ToBattle(1);
		// Stage 1 with the default team shows the five squad costs in slot order.
		Assert.Equal(new[] { "20", "25", "25", "40", "30" }, Enumerable.Range(0, 5).Select(i => TextOf("Cost" + i)));
		Assert.Equal(new[] { "Beaver", "Capuchin", "Bolas", "Godspeed", "MacLeod" }, OC.Operators.Select(o => o.OpeName));
		Assert.Equal(3000, bm.OwnFHQ_HP);
		Assert.Equal(3000, bm.EmFHQ_DefaultHP);
		Assert.Equal(75, bm.RP);
		Assert.Equal("75", TextOf("RP"));
		Assert.True(Obj("TimerSet"));
		Assert.InRange(int.Parse(TextOf("Timer")), 178, 179);
		Assert.Equal("SkyStorm", Find<Skybox>().material.name);
		Assert.Equal("BackStorm", Obj("Background").transform.GetChild(0).name);
		Assert.Equal(5, Enumerable.Range(0, 5).Count(i => Host.Objects.Any(o => o.name == "Unit" + i && !o.activeSelf)));
		Assert.Equal(3, Host.Objects.Count(o => o.name.StartsWith("Enemy") && char.IsDigit(o.name[5])));
		// All 75 pooled damage numbers must sit under the Numbers object before any combat has
		// taken place.
		Assert.Equal(75, Host.Objects.Count(o => o.name.StartsWith("DamageNum") && o.transform.parent == Obj("Numbers").transform));
		Assert.Equal(5, Obj("OpeCanvas").transform.childCount);
	}

	[Fact]
	public void SquadsAtBaseChargeSupplyAndPauseFreezesIt()
	{
		var bm = ToBattle(4);
		var oc = OC;
		Assert.Equal(oc.OrtLogistics.Sum().ToString(), TextOf("TotalLogistics"));
		Run("wait 4");
		float gauge = Obj("SquadGauge0").transform.localScale.y;
		Assert.InRange(gauge, 0.01f, 1.5f);
		Assert.True(Obj("Gear1").transform.eulerAngles.z < Obj("Gear0").transform.eulerAngles.z);
		int rp = bm.RP;
		Run("wait 6");
		// Six more seconds of supply at base must add between 5 and 15 RP. This leaves room for
		// frame timing rather than fixing a rate.
		Assert.InRange(bm.RP, rp + 5, rp + 15);
		Assert.Contains(Host.Objects, o => o.name == "GetRPNum" && o.activeInHierarchy && o.GetComponent<UnityEngine.UI.Text>().text == "+1");

		rp = bm.RP;
		// Pause sets Time.timeScale to 0, so the ten seconds of waiting add no RP.
		Run("PauseManager.TouchPause", "wait 10");
		Assert.Equal(rp, bm.RP);
		Assert.Equal(0, Time.timeScale);
		// While paused, the dispatch button leaves squad 0 on its supply order.
		Run("BattleManager.InputOpeButton 0");
		Assert.Equal("兵站", SquadOrder(0));
	}

	[Fact]
	public void DispatchAdvanceRetreatAndRefund()
	{
		var bm = ToBattle(4);
		Run("BattleManager.InputOpeButton 0");
		// Starts from 75 RP and takes off squad 0's cost of 20. The extra 7 is the amount the
		// dispatch frame is required to leave on top.
		Assert.Equal(75 - 20 + 7, bm.RP);
		Assert.Equal("進軍", SquadOrder(0));
		Assert.Equal(OperatorChecker.Act.Moving, OC.Activate[0]);
		Run("wait 2");
		Assert.True(Obj("Unit0").transform.position.x > 200);
		Assert.Equal("HP" + OC.Operators[0].HP, TextOf("SquadHPText0"));
		Run("BattleManager.InputOpeButton 0");
		Assert.Equal("退却", SquadOrder(0));
		// Two more presses while retreating must not bring the squad back to advancing.
		Run("BattleManager.InputOpeButton 0", "BattleManager.InputOpeButton 0");
		Assert.Equal("退却", SquadOrder(0));
		int rp = bm.RP;
		Run("wait 3");
		Assert.Equal("兵站", SquadOrder(0));
		Assert.False(Obj("Unit0"));
		// On arrival home the retreating squad disappears and RP rises by 10 to 14.
		Assert.InRange(bm.RP, rp + 10, rp + 14);
	}

	[Fact]
	public void DispatchShortOfSupplyChangesNothing()
	{
		var bm = ToBattle(4);
		bm.RP = 30;
		Host.SoundLog.Clear();
		Run("BattleManager.InputOpeButton 3");
		Assert.Equal(30, bm.RP);
		Assert.Equal("兵站", SquadOrder(3));
		Assert.Contains("SE66", Host.SoundLog);
	}

	[Fact]
	public void SquadInfoWindowOpensAndCloses()
	{
		ToBattle(4);
		Run("BattleInfoManager.DownInput 3");
		Assert.Equal(OC.Operators[3].JPName, TextOf("DocName"));
		Assert.Equal(OC.Operators[3].HP.ToString(), TextOf("DocHP"));
		Assert.True(Obj("TypeAircraft"));
		Run("BattleInfoManager.UpInput");
		Assert.False(Obj("DocHelpWindow"));
		Assert.False(Host.Objects.First(o => o.name == "TypeAircraft").activeSelf);
	}

	[Fact]
	public void SquadsMeetEnemiesFightAndTrade()
	{
		// 敵は敵本部に着いた部隊の目の前に現れる
		var bm = ToBattle(0, s => { s.EnemyFHQHP = 100000; s.EnemyOrder = new[] { 0 }; s.EnemyIntervalsA = new float[] { 12 }; });
		// The interval of 12 gives the squad time to reach the enemy HQ before the enemy appears
		// in front of it.
		Run("BattleManager.InputOpeButton 0", "wait 15");
		var enemy = bm.EC[0];
		// Either the enemy has taken damage or the SE20 sound has played.
		Assert.True(enemy.HP < enemy.DefaultHP || Host.SoundLog.Contains("SE20"));
		Assert.True(bm.UC[0].UnitHP < OC.Operators[0].HP || OC.Activate[0] == OperatorChecker.Act.Defeated);
		Assert.Contains(Host.Objects, o => o.name == "DamageNum" && o.activeInHierarchy);
		Assert.True(Obj("CenterRing").GetComponent<Animator>().GetBool("Open"));
		// A negative x scale shows the fire bar flipped during combat.
		Assert.True(Obj("OwnFireBar0").transform.localScale.x < 0);
		// 射撃中に倒れた敵も、戻れば射撃を再開する
		enemy.HP = 1;
		bm.UnitAttack(0, 1000, 1000, 1000);
		Assert.False(Obj("Enemy0"));
		// Setting the spawn timer to 12 brings the killed enemy back, and the squad's HP must then
		// fall again.
		Find<FieldObjManager>().EmSpawnTimer = 12;
		Run("wait 0.1");
		int hp = bm.UC[0].UnitHP;
		Run("wait 3");
		Assert.True(bm.UC[0].UnitHP < hp);
	}

	[Fact]
	public void DefeatedSquadRegroupsAfterTwentySeconds()
	{
		var bm = ToBattle(0, s => s.EnemyOrder = new[] { 1 });
		Run("BattleManager.InputOpeButton 0");
		bm.UC[0].Combat = true;
		bm.BattleUnitNum = 1;
		Assert.Equal(1.5f, Obj("SquadGauge0").transform.localScale.y);
		// Taking 70% of the squad's HP leaves 30%. The gauge drops from 1.5 to 1.5 × 0.3 = 0.45,
		// and the HP text turns yellow.
		bm.EnemyAttack(0, bm.UC[0].UnitHP * 7 / 10, 0, 0);
		Assert.Equal(new Color(255, 255, 0, 255), Named("SquadHPText0").GetComponent<UnityEngine.UI.Text>().color);
		Assert.Equal(0.45f, Obj("SquadGauge0").transform.localScale.y, 2);
		bm.EnemyAttack(0, 10000, 0, 0);
		Assert.Equal("再編", SquadOrder(0));
		Assert.False(Obj("Unit0"));
		Run("wait 10");
		// Ten seconds into the twenty-second regroup, the gauge is half of 1.5, that is 0.75.
		Assert.InRange(Obj("SquadGauge0").transform.localScale.y, 0.74f, 0.76f);
		Run("wait 10.1");
		Assert.Equal("兵站", SquadOrder(0));
		Assert.Equal(OperatorChecker.Act.Logistics, OC.Activate[0]);
	}

	[Fact]
	public void StormRaisesAircraftDamageByThirtyPercentOfTheHit()
	{
		foreach (var (stage, expected) in new[] { (0, 80), (1, 104) })
		{
			var bm = ToBattle(stage, null, new[] { 3, 27, 0, 1, 2 });
			Run("BattleManager.InputOpeButton 0", "wait 1");
			// 嵐では航空部隊の進軍も半分
			Assert.Equal(100 + 1280 / 25f * 2 * (stage == 1 ? 0.5f : 1f), Obj("Unit0").transform.position.x, 0);
			OC.Activate[1] = OperatorChecker.Act.Combat;
			bm.UC[0].Combat = true;
			bm.BattleUnitNum = 1;
			int hp = bm.UC[0].UnitHP;
			bm.EnemyAttack(0, 0, 0, 100);
			// The same 100-point hit costs 80 HP on stage 0. The storm adds 30% of that, 24,
			// giving 104 on stage 1.
			Assert.Equal(hp - expected, bm.UC[0].UnitHP);
		}
	}

	[Fact]
	public void SandstormMakesSomeInfantryHitsMiss()
	{
		var bm = ToBattle(2);
		Run("BattleManager.InputOpeButton 0");
		bm.UC[0].Combat = true;
		bm.BattleUnitNum = 1;
		// The large HP keeps the squad alive through 60 hits, so an unchanged HP can only mean a
		// miss.
		bm.UC[0].UnitHP = 1000000;
		int misses = 0;
		for (int i = 0; i < 60; i++)
		{
			int hp = bm.UC[0].UnitHP;
			bm.EnemyAttack(0, 10, 0, 0);
			if (bm.UC[0].UnitHP == hp) misses++;
		}
		// Sixty tries must show at least one miss and at least one hit in each direction.
		Assert.InRange(misses, 1, 59);
		bm.EC[0].Combat = true;
		misses = 0;
		for (int i = 0; i < 60; i++)
		{
			bm.EC[0].HP = 100000;
			bm.UnitAttack(0, 10, 0, 0);
			if (bm.EC[0].HP == 100000) misses++;
		}
		Assert.InRange(misses, 1, 59);
	}

	[Fact]
	public void SuicideEnemyBlastsSquadsInCombatWhenKilled()
	{
		var bm = ToBattle(0, s => s.EnemyOrder = new[] { 2 });
		Run("BattleManager.InputOpeButton 0");
		bm.UC[0].Combat = true;
		bm.BattleUnitNum = 1;
		int hp = bm.UC[0].UnitHP;
		Named("Enemy0").SetActive(true);
		bm.EC[0].Combat = true;
		bm.EC[0].HP = 1;
		bm.UnitAttack(0, 0, 0, 50);
		Assert.False(Obj("Enemy0"));
		// The enemy's blast takes exactly 200 HP from the squad in combat.
		Assert.Equal(hp - 200, bm.UC[0].UnitHP);
	}

	[Fact]
	public void SquadAtTheEnemyHQAttacksIt()
	{
		var bm = ToBattle(4);
		Run("BattleManager.InputOpeButton 0", "wait 12");
		Assert.True(bm.UC[0].BaseAttack);
		Assert.True(bm.EmFHQ_HP < bm.EmFHQ_DefaultHP);
		// 敵HQバーは左右反転 (-1 が満タン) で、0 に向かって縮む
		Assert.InRange(Obj("EnemyFHQBar").transform.localScale.x, -0.99f, 0f);
	}

	[Fact]
	public void EnemyWavesSpawnInOrderAndALivingEntryHoldsTheWave()
	{
		ToBattle(0, s => { s.EnemyIntervalsA = new float[] { 3, 2, 2 }; });
		Run("wait 2");
		Assert.True(Obj("Enemy0"));
		Assert.False(Obj("Enemy1"));
		Run("wait 2");
		Assert.True(Obj("Enemy1"));
		Assert.False(Obj("Enemy2"));
		// Enemies appear at about 2, 4 and 8 seconds. After that the timer stays above 3, because
		// Enemy0 is still alive and holds the wave.
		Run("wait 2", "wait 4");
		Assert.True(Obj("Enemy2"));
		var fom = Find<FieldObjManager>();
		Assert.True(fom.EmSpawnTimer > 3);
		Assert.True(Obj("Enemy0").transform.position.x < 1000);
		// Once Enemy0 goes inactive, it is spawned again within 0.1 seconds and the timer
		// restarts.
		Obj("Enemy0").SetActive(false);
		Run("wait 0.1");
		Assert.True(Obj("Enemy0"));
		Assert.True(fom.EmSpawnTimer < 1);
	}

	[Fact]
	public void EnemyOutOfRangeLeavesCombatAndTheCount()
	{
		var bm = ToBattle(0, s => s.EnemyIntervalsA = new float[] { 0.5f, 100, 100 });
		Assert.True(Obj("Enemy0"));
		bm.EC[0].Combat = true;
		bm.BattleEnemyNum = 1;
		// An enemy set to combat with no squad in range drops out of combat, and the battle enemy
		// count falls back to 0.
		Run("wait 0.1");
		Assert.False(bm.EC[0].Combat);
		Assert.Equal(0, bm.BattleEnemyNum);
	}

	[Fact]
	public void CycleBStartsBelowChangePerB()
	{
		var bm = ToBattle(1, s => { s.EnemyIntervalsA = new float[] { 10, 10, 10 }; s.EnemyIntervalsB = new float[] { 1, 1, 1 }; });
		Run("wait 2");
		Assert.False(Obj("Enemy0"));
		// Cycle A's interval of 10 keeps the field empty for the first two seconds. Dropping the
		// enemy HQ to 1400 of its 3000 switches to cycle B, whose interval of 1 spawns Enemy0
		// within 1.1 seconds.
		bm.EmFHQ_HP = 1400;
		Run("wait 1.1");
		Assert.True(Obj("Enemy0"));
	}

	[Fact]
	public void TimeUpDecidesByHPRatio()
	{
		var bm = ToBattle(1, s => s.TimeLimit = 4);
		// When time runs out, the enemy HQ at 2000 of 3000 against the own HQ at full decides the
		// battle as a victory, and the enemy HQ is set to 0.
		bm.EmFHQ_HP = 2000;
		Assert.InRange(int.Parse(TextOf("Timer")), 2, 3);
		Run("wait 3");
		Assert.True(GM.Victory);
		Assert.Equal(0, bm.EmFHQ_HP);
		Assert.True(Obj("VictoryText"));
		Run("wait 1");
		Assert.Equal("Result", Host.SceneName);
	}

	[Fact]
	public void TimeUpWithATieOrTimeUpLoseIsADefeat()
	{
		foreach (var lose in new[] { false, true })
		{
			var bm = ToBattle(1, s => { s.TimeLimit = 3; s.TimeUpLose = lose; });
			// With TimeUpLose even a nearly dead enemy HQ gives a defeat. Without it, two full HQs
			// tie, which is also a defeat.
			if (lose) bm.EmFHQ_HP = 100;
			Run("wait 2");
			Assert.Equal(0, bm.OwnFHQ_HP);
			Assert.False(GM.Victory);
			Assert.True(Obj("DefeatText"));
		}
	}

	[Fact]
	public void BothHQsFallingAtOnceIsAVictory()
	{
		var bm = ToBattle(4);
		// Both HQs at 0 in the same frame must count as a victory.
		bm.OwnFHQ_HP = 0;
		bm.EmFHQ_HP = 0;
		Run("wait 0.1");
		Assert.True(GM.Victory);
		Run("wait 1");
		Assert.Equal("Result", Host.SceneName);
	}

	[Fact]
	public void PauseChangesSettingsResumesAtTheSavedSpeedAndExitsAfterThreePresses()
	{
		ToBattle(4);
		Run("PauseManager.TouchPause");
		Assert.True(Obj("PauseSet"));
		// Option 3 sets the speed to 1.5 times and option 1 turns sound effects off. Each press of
		// option 4 lowers the remaining exit count by one, from 3 to 1.
		Run("PauseManager.TouchUI 3", "PauseManager.TouchUI 1");
		Assert.Equal("1.5倍", TextOf("PauseSpeed"));
		Assert.Equal("OFF", TextOf("PauseSE"));
		Run("PauseManager.TouchUI 4", "PauseManager.TouchUI 4");
		Assert.Equal("1回押セ", TextOf("PauseExit"));
		Run("PauseManager.TouchPause");
		// Resuming restores the chosen 1.5 speed and resets the exit count to 3.
		Assert.Equal(1.5f, Time.timeScale);
		Assert.Equal("3回押セ", TextOf("PauseExit"));
		// After pausing again, two presses are not enough to leave. The third press loads
		// MainMenu.
		Run("PauseManager.TouchPause", "PauseManager.TouchUI 4", "PauseManager.TouchUI 4", "wait 1");
		Assert.Equal("Battle", Host.SceneName);
		Run("PauseManager.TouchUI 4", "wait 1");
		Assert.Equal("MainMenu", Host.SceneName);
		// The speed and sound settings must survive a restart.
		Restart();
		Assert.Equal(1.5f, DM.GameSpeed);
		Assert.False(DM.UseSE);
	}

	[Fact]
	public void SmallPartsDoTheirPartInTheirScenes()
	{
		Restart();
		Assert.Equal(0.5f, Obj("TitleLogoAnim").GetComponent<Animator>().speed);
		int hidden = 0;
		for (int i = 0; i < 20; i++)
		{
			Host.Reset();
			Scenes.Register();
			Application.LoadLevel("Title");
			Host.Frame(0);
			// A HideRate of 2 is set on each of 20 fresh Title loads. The cloud must end up hidden
			// on some loads and shown on others.
			Named("TitleCloud").GetComponent<RandmizeHide>().HideRate = 2;
			Run("wait 0.1");
			if (!Named("TitleCloud").activeSelf) hidden++;
		}
		Assert.InRange(hidden, 1, 19);
		ToMenu();
		Run("wait 1.1");
		Assert.Equal("Progress: 1", TextOf("DebugProgress"));
		Assert.Equal("Team0:0/1/2/3/4", TextOf("DebugTeam0"));

		ToBattle(4);
		Run("wait 0.1");
		Assert.Equal("40", TextOf("FPS"));
		Assert.Equal("300", TextOf("OwnSpawnY"));
		Host.SoundLog.Clear();
		Run("BattleInfoManager.DownInput 0", "wait 0.1");
		Assert.Contains("SE26", Host.SoundLog);
		Run("BattleManager.InputOpeButton 0", "wait 0.1");
		Assert.Contains("SE62", Host.SoundLog);
		var effect = Host.Objects.First(o => o.name == "SupplyEffect0");
		// The supply effect must still show after 0.2 seconds and be hidden one second later.
		Find<UIEffect>().PlayEffect(0, 10, 20);
		Run("wait 0.2");
		Assert.True(effect.activeSelf);
		Run("wait 1");
		Assert.False(effect.activeSelf);
		Find<FieldObjManager>().DamageNum(123, 500, 300, 2);
		var number = Host.Objects.First(o => o.name == "DamageNum1");
		Assert.True(number.activeSelf);
		// The damage number stays shown until its 4.1-second wait is over.
		Run("wait 4.1");
		Assert.False(number.activeSelf);
	}
}

// Example content for the player: commanders, stages and enemy kinds, plain and small.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Content
{
	// 名前,日本語名,種別(0歩兵 1車両 2航空),カテゴリー,コスト,HP(Lv1/Lv99),物資(Lv1/Lv99),火力最小(歩/車/空),火力最大(歩/車/空),レア,接敵効果(0なし 1火力 2耐久)
	static readonly string[] Commanders =
	{
		"Beaver,ビーバー,0,0,20,300,900,100,300,20,5,2,80,20,8,1,0",
		"Capuchin,カプチン,0,1,25,320,950,100,300,10,25,2,40,90,8,1,0",
		"Bolas,ボーラス,0,2,25,300,900,100,300,10,5,25,40,20,90,1,0",
		"Godspeed,ゴッドスピード,2,7,40,500,1500,60,200,15,15,30,50,50,120,3,1",
		"MacLeod,マクラウド,0,0,30,400,1100,90,280,30,8,3,100,30,10,2,0",
		"Broman,ブロマン,1,3,45,800,2200,60,180,25,35,5,90,130,20,2,2",
		"Haguromorph,ハグロモフ,0,0,20,300,900,120,320,18,5,2,70,20,8,2,0",
		"Sullivan,サリヴァン,2,8,40,450,1300,80,240,30,20,15,110,80,60,3,0",
		"Anuschka.H,アヌシュカ,1,4,35,600,1800,90,260,20,25,5,80,100,20,3,0",
		"Samolenko,サモレンコ,0,1,25,350,1000,110,300,12,25,3,50,95,10,2,0",
		"Westbrook,ウエストブルック,1,5,35,600,1700,80,240,15,10,35,60,40,130,2,2",
		"Houjo,ホージョー,0,0,60,450,1300,70,220,35,10,5,120,40,20,3,0",
		"Hornet,ホーネット,2,7,40,450,1300,80,240,20,20,25,80,80,100,2,0",
		"Ortiz,オルティス,1,3,45,800,2200,60,180,25,35,5,90,130,20,2,0",
		"CarmineBaron,カーマインバロン,1,3,50,900,2500,50,160,30,40,5,100,150,20,4,2",
		"Nyctocuda,ニクトクーダ,2,8,45,450,1300,70,220,30,30,10,110,110,40,4,1",
		"Lombardo,ロンバルド,0,0,20,300,900,110,300,20,5,2,80,20,8,1,0",
		"GhristaChan,ガリスタ,1,4,35,600,1800,90,260,20,25,5,80,100,20,2,0",
		"Richter,リヒター,1,3,50,900,2500,50,160,30,40,5,100,150,20,3,0",
		"Scrimgeour,スクリムジョー,2,7,40,450,1300,80,240,20,20,25,80,80,100,2,0",
		"MidnightStar,ミッドナイトスター,2,6,35,500,1400,90,260,15,15,15,60,60,60,3,0",
		"Neukomm,ノイコム,0,0,20,320,950,110,300,20,5,2,80,20,8,1,0",
		"Cras,クラ,0,2,25,300,900,120,320,10,5,25,40,20,90,2,0",
		"VanImpe,ヴァンインペ,1,4,35,600,1800,100,280,20,25,5,80,100,20,2,0",
		"Mason,メイソン,0,0,20,350,1000,100,300,20,5,2,80,20,8,1,0",
		"Just,ジャスト,0,1,30,350,1000,100,300,12,25,3,50,95,10,1,0",
		"Tiger,ティーガー,1,3,55,1000,2800,50,150,30,45,5,110,160,20,3,2",
		"Albrecht.H,アルブレヒト,2,8,45,450,1300,80,240,30,30,10,110,110,40,3,0",
		"Unitychan,ユニティちゃん,0,0,25,350,1000,100,300,22,6,3,85,22,10,4,1",
		"Kaitoda,ケイタダ,0,1,30,350,1000,130,340,12,25,3,50,95,10,2,0",
		"Bradshaw,ブラッドショー,1,5,35,600,1700,80,240,15,10,35,60,40,130,1,0",
		"McClellan,マクレラン,0,2,25,300,900,100,300,10,5,25,40,20,90,1,0",
		"White,ホワイト,2,6,35,500,1400,90,260,15,15,15,60,60,60,2,0",
		"Bailey,ベイリー,1,4,35,600,1800,100,280,20,25,5,80,100,20,1,0",
		"Leibniz,ライプニッツ,1,3,45,800,2200,60,180,25,35,5,90,130,20,2,0",
		"Candleman,キャンドルマン,0,0,25,350,1000,100,300,20,5,2,80,20,8,2,0",
	};

	/// <summary>
	/// CommanderCount sizes the per-commander arrays elsewhere (GetOpeList, operator images,
	/// buttons), so it equals the number of rows.
	/// </summary>
	public static int CommanderCount { get { return Commanders.Length; } }

	/// <summary>
	/// Invariant culture keeps the numeric columns parsing the same on every locale.
	/// </summary>
	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>One OperatorState prefab per row, each with its battle image prefab.</summary>
	public static GameObject[] CommanderPrefabs(Transform prefabs)
	{
		// Each row is split and read by position; column 15 (rarity) is not used here but by
		// Rarity.
		var list = new GameObject[Commanders.Length];
		for (int i = 0; i < list.Length; i++)
		{
			string[] c = Commanders[i].Split(',');
			var go = new GameObject("Ope_" + c[0]);
			go.transform.parent = prefabs;
			var o = go.AddComponent<OperatorState>();
			o.OpeName = c[0];
			o.JPName = c[1];
			o.OperatorType = (OperatorState.OprType)int.Parse(c[2]);
			// The type column is read twice, as the OperatorType enum and as the plain UnitImage
			// index, so type 2 gives image 2.
			o.UnitImage = int.Parse(c[2]);
			o.UnitCategory = (OperatorState.Category)int.Parse(c[3]);
			o.Cost = int.Parse(c[4]);
			// Levelled pairs hold the Lv1 value, then the Lv99 value; Beaver gets HP {300, 900}
			// and logistics {100, 300}.
			o.LeveledHP = new[] { F(c[5]), F(c[6]) };
			o.LeveledLogs = new[] { F(c[7]), F(c[8]) };
			// Columns 9–11 are minimum and 12–14 maximum fire, each in infantry, vehicle, aircraft
			// order: Beaver gets {20, 5, 2} and {80, 20, 8}.
			o.FireMini = new[] { F(c[9]), F(c[10]), F(c[11]) };
			o.FireMax = new[] { F(c[12]), F(c[13]), F(c[14]) };
			// Column 16 of 0 turns the contact effect off; 2 selects DurabilityBuff, while 1 and 0
			// both set FireBuff, so BDEffect is FireBuff even when unused.
			o.UseBDContactEff = c[16] != "0";
			o.BDEffect = c[16] == "2" ? OperatorState.BDEffType.DurabilityBuff : OperatorState.BDEffType.FireBuff;
			o.BDocText = o.JPName + "の戦闘ドクトリン";
			o.LDocText = o.JPName + "の兵站ドクトリン";
			// The battle image is a separate object under the same parent, whose Text shows the
			// commander's name.
			var image = new GameObject("BattleImage_" + c[0]);
			image.transform.parent = prefabs;
			image.AddComponent<UnityEngine.UI.Text>().text = c[0];
			o.BattleImage = image;
			list[i] = go;
		}
		return list;
	}

	/// <summary>Commander numbers of one rarity (1 to 4).</summary>
	public static int[] Rarity(int rare)
	{
		// Column 15 is compared as text with rare.ToString(), so only an exact digit matches:
		// Rarity(4) returns {14, 15, 28}, and any rarity absent from the rows gives an empty
		// array.
		return Enumerable.Range(0, Commanders.Length).Where(i => Commanders[i].Split(',')[15] == rare.ToString()).ToArray();
	}

	public static GameObject[] StagePrefabs(Transform prefabs)
	{
		// All 31 stages (0–30) get the defaults first; only stages 0–4 and 30 are changed
		// afterwards, so 5–29 keep the defaults and have no StageInfo.
		var stages = new StageSetting[31];
		for (int i = 0; i < stages.Length; i++)
		{
			var go = new GameObject("Stage" + i);
			go.transform.parent = prefabs;
			stages[i] = go.AddComponent<StageSetting>();
			stages[i].StageNumber = i;
			stages[i].OwnFHQHP = 3000;
			stages[i].EnemyFHQHP = 3000;
			stages[i].EnemyOrder = new[] { 0, 0, 1 };
			stages[i].EnemyIntervalsA = new float[] { 6, 8, 10 };
			stages[i].EnemyIntervalsB = new float[] { 3, 4, 5 };
			// The reward cycles through the commanders: stage 0 gives 10, and stage 26 gives (10 +
			// 26) % 36 = 0.
			stages[i].RewardOperator = (10 + i) % Commanders.Length;
		}
		// Info stores the five lines in the order title, description, enemies, weather, time
		// limit, which the menu's five InfoText slots hold.
		Info(stages[0], "1-1 国境線", "平原での防衛戦", "敵: 歩兵・戦車", "天候: 晴れ", "制限時間なし");
		// Set after Info so it overrides the loop's default of 3000.
		stages[0].EnemyFHQHP = 800;
		Info(stages[1], "1-2 嵐の夜", "嵐で航空機が減速する", "敵: 歩兵・自爆機・戦車", "天候: 嵐", "制限時間 180秒");
		stages[1].Storm = true;
		stages[1].FieldImageNum = 1;
		stages[1].TimeLimit = 180;
		stages[1].UseCycleB = true;
		stages[1].ChangePerB = 0.5f;
		stages[1].EnemyOrder = new[] { 0, 2, 1 };
		Info(stages[2], "1-3 砂漠の高射砲", "中央に高射砲塔", "敵: 歩兵・戦車", "天候: 砂嵐", "制限時間なし");
		stages[2].SandStorm = true;
		stages[2].FieldImageNum = 2;
		stages[2].FlakTower = true;
		stages[2].TowerFire = 400;
		Info(stages[3], "2-1 守備隊", "高射砲塔は手前に", "敵: 歩兵・自爆機", "天候: 晴れ", "時間切れは敗北");
		stages[3].FlakTower = true;
		stages[3].UseTowerSubPoint = true;
		stages[3].TowerFire = 400;
		stages[3].TimeLimit = 120;
		stages[3].TimeUpLose = true;
		stages[3].EnemyOrder = new[] { 0, 2 };
		// Both interval arrays are cut to two entries, the same length as this stage's EnemyOrder,
		// as the defaults are three long to match the default order.
		stages[3].EnemyIntervalsA = new float[] { 6, 6 };
		stages[3].EnemyIntervalsB = new float[] { 3, 3 };
		Info(stages[4], "2-2 静かな前線", "敵の増援なし", "敵: なし", "天候: 晴れ", "制限時間なし");
		stages[4].NoEnemy = true;
		stages[4].EnemyFHQHP = 600;
		Info(stages[30], "AGGRESSOR 1", "精鋭部隊との演習", "敵: 戦車・自爆機", "天候: 晴れ", "制限時間なし");
		// Stage 30 is the aggressor stage; its StageNumber is set to 0, replacing the loop's 30.
		stages[30].StageType = StageSetting.Stage.Aggressor;
		stages[30].StageNumber = 0;
		stages[30].EnemyOrder = new[] { 1, 2 };
		stages[30].EnemyIntervalsA = new float[] { 12, 12 };
		stages[30].EnemyIntervalsB = new float[] { 3, 3 };
		// Returns the GameObjects in index order, so stage i sits at position i.
		return Array.ConvertAll(stages, s => s.gameObject);
	}

	static void Info(StageSetting stage, params string[] lines) { stage.StageInfo = lines; }

	// 名前,種別,HP,火力(歩/車/空),速度,自爆
	public static readonly string[] EnemyRows =
	{
		"EnemyInfantry,0,120,20,8,4,1,0",
		"EnemyTank,1,260,30,35,5,0.8,0",
		"EnemyDrone,2,80,15,15,15,1.5,1",
	};
}

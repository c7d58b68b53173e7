// The player's "Battle" builder: the field runs left (own HQ) to right (enemy HQ) across the screen.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Battle builds the whole battle scene in one pass: every battle manager goes on the single
	/// BattleSystem object, then its fields are filled with UI objects under BattleCanvas and field
	/// objects under Field. Several managers are handed the same array instances (FHQLifeBar,
	/// CurrentHPObj, CurrentHPText, OpeImagePos), so they share one set of objects.
	/// </summary>
	static void Battle()
	{
		var camera = Obj("Main Camera");
		camera.AddComponent<Camera>();
		// The Skybox is kept in sky and handed to the background component through back.Sky in the
		// background section below.
		var sky = camera.AddComponent<Skybox>();
		var ui = Obj("BattleCanvas").transform;
		var b = Obj("BattleSystem");
		var uie = b.AddComponent<UIEffect>();
		var bm = b.AddComponent<BattleManager>();
		var oc = b.AddComponent<OperatorChecker>();
		var pm = b.AddComponent<PauseManager>();
		var fom = b.AddComponent<FieldObjManager>();
		var doc = b.AddComponent<DoctrineManager>();
		var bim = b.AddComponent<BattleInfoManager>();
		var tc = b.AddComponent<TowerController>();
		b.AddComponent<PositionChecker>();
		var sel = b.AddComponent<StageEnemyList>();
		var back = b.AddComponent<FieldBackImage>();
		var gear = b.AddComponent<GearUI_Info>();

		// 分隊ボタン
		var squads = Objs("Squad", 5, ui, true, 150);
		bm.ButtonText = squads.Select((s, i) => Txt("SquadOrder" + i, s.transform, "兵站")).ToArray();
		bm.ButtonBack = squads.Select((s, i) => Img("SquadGauge" + i, s.transform)).ToArray();
		// Only the gauge images are stretched, to 1.5 times their height; x and z scale stay at 1.
		foreach (var gauge in bm.ButtonBack) gauge.transform.localScale = new Vector3(1, 1.5f, 1);
		bm.OpeButtonAnim = squads.Select(s => Anim(s)).ToArray();
		bm.CostNums = squads.Select((s, i) => Txt("Cost" + i, s.transform)).ToArray();
		bm.CostWindowAnim = squads.Select((s, i) => Anim(Obj("CostWindow" + i, s.transform))).ToArray();
		// The HP holders start inactive, 60 above each button; the HP texts on the next line are
		// their children, so they stay hidden until a holder is activated.
		bm.CurrentHPObj = squads.Select((s, i) => Obj("SquadHP" + i, s.transform, 0, 60, false)).ToArray();
		bm.CurrentHPText = bm.CurrentHPObj.Select((h, i) => Txt("SquadHPText" + i, h.transform)).ToArray();
		oc.OpeCanvas = Obj("OpeCanvas", ui).transform;
		oc.OpeImagePos = squads.Select((s, i) => Obj("OpeImagePos" + i, s.transform, 0, 30).transform).ToArray();
		// doc.EffPos is the same Transform array as oc.OpeImagePos, so both managers point at one
		// set of five positions.
		doc.EffPos = oc.OpeImagePos;

		// 数値と本営
		var timer = Obj("TimerSet", ui, 600, 330);
		// IngameNums order is RP, TotalLogistics, Timer; the timer text is a child of TimerSet at
		// (600, 330), so it moves and animates with that set.
		bm.IngameNums = new[] { Txt("RP", ui, "", -600, 330), Txt("TotalLogistics", ui, "", -450, 330), Txt("Timer", timer.transform) };
		bm.UIObj = new[] { timer };
		bm.UIAnim = new[] { Anim(timer) };
		bm.FHQLifeBar = new[] { Img("OwnFHQBar", ui, -400, 300), Img("EnemyFHQBar", ui, 400, 300) };
		bm.FHQLifeBar[1].transform.localScale = new Vector3(-1, 1, 1); // 敵側は左右反転
		// The HQ positions x = 30 and x = 1230 match the OwnFHQ and EnemyFHQ areas built on the
		// field below.
		bm.FHQPos = new[] { Obj("OwnFHQPos", ui, 30, 300).transform, Obj("EnemyFHQPos", ui, 1230, 300).transform };
		// The three system texts start inactive and are stored as their GameObjects in the order
		// start, victory, defeat.
		bm.BattleSystemText = new[] { Txt("StartText", ui, "作戦開始", 0, 0, false).gameObject, Txt("VictoryText", ui, "勝利", 0, 0, false).gameObject, Txt("DefeatText", ui, "敗北", 0, 0, false).gameObject };
		// Three fire bars per side, stacked downward 20 apart: y = 200, 180, 160, own bars at x =
		// -100 and enemy bars at x = 100.
		bm.PLFireBar = Enumerable.Range(0, 3).Select(i => Img("OwnFireBar" + i, ui, -100, 200 - 20 * i)).ToArray();
		bm.EMFireBar = Enumerable.Range(0, 3).Select(i => Img("EnemyFireBar" + i, ui, 100, 200 - 20 * i)).ToArray();
		bm.DeathSE = new[] { 20, 21, 22 };
		// bim receives the very arrays bm holds, so a change to an element is seen by both
		// managers.
		bim.FHQLifeBar = bm.FHQLifeBar;
		bim.CurrentHPObj = bm.CurrentHPObj;
		bim.CurrentHPText = bm.CurrentHPText;
		gear.GearImage = new[] { Obj("Gear0", ui, -550, 280).transform, Obj("Gear1", ui, -520, 280).transform };

		// 部隊情報とセンターリング
		bim.DocHelpWindow = Obj("DocHelpWindow", ui, 0, 100, false);
		// The window's clip, stored under the empty key, lasts half a second and calls UseSE with
		// 0 at its start.
		Anim(bim.DocHelpWindow, "", Clip(0.5f, false, (0f, "UseSE", 0)));
		bim.DocHelpWindow.AddComponent<DocNavi>().SENum = 26;
		bim.NameText = Txt("DocName", bim.DocHelpWindow.transform);
		bim.DocHelpText = Txts(bim.DocHelpWindow.transform, "DocBText", "DocLText", "DocHP", "DocLogistics");
		bim.FireText = Txts(bim.DocHelpWindow.transform, "DocFireInfantry", "DocFireVehicle", "DocFireAircraft");
		// The type icons are texts, all inactive, in the order infantry, vehicle, aircraft, the
		// same order as the three FireText entries.
		bim.TypeIcon = new[] { Txt("TypeInfantry", bim.DocHelpWindow.transform, "歩兵", 0, 0, false).gameObject,
			Txt("TypeVehicle", bim.DocHelpWindow.transform, "車両", 0, 0, false).gameObject, Txt("TypeAircraft", bim.DocHelpWindow.transform, "航空", 0, 0, false).gameObject };
		var ring = Obj("CenterRing", ui, 0, 250);
		// The ring's Open clip calls PlayUISE with 62 at time 0.
		bim.CenterRing = Anim(ring, "Open", Clip(0.5f, false, (0f, "PlayUISE", 62)));
		ring.AddComponent<CenterRingController>();
		Txt("FPS", ui, "", 600, -330).gameObject.AddComponent<FPSCheck>();

		// 一時停止
		pm.PauseButton = Obj("PauseButton", ui, 600, 250);
		pm.OutBreakSet = Obj("OutBreakSet", ui);
		pm.PauseSet = Obj("PauseSet", ui);
		pm.PauseText = Txts(pm.PauseSet.transform, "PauseBGM", "PauseSE", "PauseSpeed", "PauseExit");
		// Only the fourth pause text (index 3, PauseExit) gets a fixed label; the other three
		// start empty.
		pm.PauseText[3].text = "3回押セ";

		// 戦場
		var field = Obj("Field");
		fom.FieldCanvas = field.transform;
		fom.NumberCanvas = Obj("Numbers").transform;
		fom.EffectLine = Obj("EffectLine").transform;
		// Own spawn at x = 100 and enemy spawn at x = 1180 sit just inside the HQ areas at 30 and
		// 1230; the breakaway point at x = 40 lies on the own side.
		fom.OwnSpawn = Obj("OwnSpawn", field.transform, 100, 300).transform;
		fom.EmSpawn = Obj("EmSpawn", field.transform, 1180, 300).transform;
		fom.BreakawayPoint = Obj("BreakawayPoint", field.transform, 40, 300).transform;
		// Each Area is a box collider centred on the given x with the given width: BreakawayArea
		// 40 wide, OwnFHQ 60, EnemyFHQ 100.
		Area("BreakawayArea", field.transform, 40, 40);
		Area("OwnFHQ", field.transform, 30, 60);
		Area("EnemyFHQ", field.transform, 1230, 100);
		// The OwnSpawnY text sits at (600, -300) on the canvas and is pointed at fom.OwnSpawn
		// through Target.
		var objPos = Txt("OwnSpawnY", ui, "", 600, -300).gameObject.AddComponent<ObjPositionChecker>();
		objPos.Target = fom.OwnSpawn;
		// UnitList order is infantry, vehicle, aircraft; each prefab's FireSE is derived from the
		// uType passed here.
		fom.UnitList = new[] { UnitPrefab("InfantryUnit", UnitController.uType.Infantory), UnitPrefab("VehicleUnit", UnitController.uType.Vehicle), UnitPrefab("AircraftUnit", UnitController.uType.Aircraft) };
		// One enemy prefab per row of Content.EnemyRows, in row order; a row that fails to parse
		// throws out of Battle.
		sel.EnemyUnit = Content.EnemyRows.Select(EnemyPrefab).ToArray();
		fom.FieldEffect = new[] { EffectPrefab("HitEffect"), EffectPrefab("BreakEffect"), EffectPrefab("SmokeEffect") };
		// DamageNumText is a prefab, so it lives under the inactive ScenePrefabs root; its
		// DamageNum child carries the Text and the emitter.
		fom.DamageNumText = Prefab("DamageNumText");
		var number = Obj("DamageNum", fom.DamageNumText.transform);
		number.AddComponent<Text>();
		number.AddComponent<DamageNumEmitter>();

		// UI エフェクトと RP 表示
		uie.EffectObj = new[] { EffectPrefab("SupplyEffect"), EffectPrefab("DoctrineEffect"), EffectPrefab("FHQBreakEffect"), EffectPrefab("FireBuffEffect"), EffectPrefab("ArmorEffect") };
		// EffSE and EffectNum line up index by index with EffectObj: SupplyEffect gets -1 and 5,
		// DoctrineEffect 60 and 5, FHQBreakEffect 24 and 2, FireBuffEffect 9 and 5, ArmorEffect -1
		// and 5.
		uie.EffSE = new[] { -1, 60, 24, 9, -1 };
		uie.EffectNum = new[] { 5, 5, 2, 5, 5 };
		uie.ParentTarget = Obj("UIEffects", ui).transform;
		uie.GetRP_Point = Obj("GetRPPoint", ui, -600, 300).transform;
		uie.GetRPText = Prefab("GetRPText");
		Txt("GetRPNum", uie.GetRPText.transform);
		// The GetRPText clip lasts 1 second and calls EndEff at its end; its EffectChecker sets
		// EndCheckOnly, whereas EffectPrefab sets RandSpeed instead.
		Anim(uie.GetRPText, "", Clip(1f, false, (1f, "EndEff", 0)));
		uie.GetRPText.AddComponent<EffectChecker>().EndCheckOnly = true;

		// 背景
		back.Sky = sky;
		// Sky materials and background prefabs share one order (clear, storm, desert); Content
		// sets FieldImageNum 1 on the storm stage and 2 on the sandstorm stage, matching these
		// positions.
		back.FieldSkyMat = new[] { new Material { name = "SkyClear" }, new Material { name = "SkyStorm" }, new Material { name = "SkyDesert" } };
		back.FieldBackSet = new[] { Prefab("BackPlain"), Prefab("BackStorm"), Prefab("BackDesert") };
		back.ParentTarget = Obj("Background").transform;

		// 高射砲塔
		tc.TowerObj = Obj("Tower", field.transform, 640, 300);
		tc.SubPoint = Obj("TowerSubPoint", field.transform, 400, 300).transform;
		tc.OccupationTextBase = Obj("TowerOccupation", tc.TowerObj.transform, 0, 80);
		tc.OccupationText = Txt("TowerOccupationText", tc.OccupationTextBase.transform, "占領");
		// FireObj index 0 fires at the own side and 1 at the enemy; TowerFire passes that same
		// index on as FireTarget.
		tc.FireObj = new[] { TowerFire("TowerFireAtOwn", tc, 0), TowerFire("TowerFireAtEnemy", tc, 1) };
		// The countdown starts inactive, 120 above the tower.
		tc.FireCountdown = Txt("TowerCountdown", tc.TowerObj.transform, "", 0, 120, false).gameObject;
	}

	/// <summary>A 2D trigger area, named as the unit scripts expect.</summary>
	static void Area(string name, Transform parent, float x, float width)
	{
		// Every area is 1000 high and placed at y = 0 under its parent, so only x and width differ
		// between areas.
		Obj(name, parent, x, 0).AddComponent<BoxCollider2D>().size = new Vector2(width, 1000);
	}

	/// <summary>
	/// TowerFire builds an inactive firing object under the tower whose 1-second clip calls PlaySE
	/// with 71 at 0.2 s and FireDamage at 0.8 s; its TowerMessageSender carries the controller and
	/// the target index.
	/// </summary>
	static GameObject TowerFire(string name, TowerController tc, int target)
	{
		var fire = Obj(name, tc.TowerObj.transform, 0, 0, false);
		Anim(fire, "", Clip(1f, false, (0.2f, "PlaySE", 71), (0.8f, "FireDamage", 0)));
		var sender = fire.AddComponent<TowerMessageSender>();
		sender.TC = tc;
		sender.FireTarget = target;
		return fire;
	}

	/// <summary>
	/// EffectPrefab gives each effect a half-second clip that calls StartEff at its start and
	/// EndEff at its end, plus an EffectChecker whose RandSpeed is the range 0.8 to 1.2.
	/// </summary>
	static GameObject EffectPrefab(string name)
	{
		var e = Prefab(name);
		Anim(e, "", Clip(0.5f, false, (0f, "StartEff", 0), (0.5f, "EndEff", 0)));
		e.AddComponent<EffectChecker>().RandSpeed = new Vector2(0.8f, 1.2f);
		return e;
	}

	/// <summary>
	/// Every unit kind gets the same speed, break effect, offsets, life bars and 20×20 collider;
	/// only UnitType and FireSE differ between them.
	/// </summary>
	static GameObject UnitPrefab(string name, UnitController.uType type)
	{
		var u = Prefab(name);
		var uc = u.AddComponent<UnitController>();
		uc.UnitType = type;
		uc.AdvanceSpeed = 2;
		uc.BreakEff = 1;
		// FireSE is 40 plus the integer value of the uType, so each type plays a different sound
		// slot.
		uc.FireSE = new[] { 40 + (int)type };
		uc.AtkEffPos = Obj("AtkEffPos", u.transform, 150, 0).transform;
		uc.ShotGasPos = Obj("ShotGasPos", u.transform, 20, 0).transform;
		uc.LifeBarBase = Img("LifeBarBase", u.transform, 0, 30);
		uc.LifeBar = Img("LifeBar", u.transform, 0, 30);
		// All four Fire events sit at 0.5 s of a 1-second looping clip, so each loop opens the
		// attack, shows its effect, the shot gas effect with 2 and the sound together.
		Anim(u, "Fire", Clip(1f, true, (0.5f, "OpenAttack", 0), (0.5f, "AttackEffect", 0), (0.5f, "ShotGasEffect", 2), (0.5f, "UnitSE", 0)));
		u.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		return u;
	}

	/// <summary>An enemy prefab from one row of Content.EnemyRows.</summary>
	static GameObject EnemyPrefab(string row)
	{
		// Columns follow the comment above EnemyRows: name, type, HP, three fire values, speed,
		// suicide flag. Example: "EnemyTank,1,260,30,35,5,0.8,0" gives type 1, HP 260, fire {30,
		// 35, 5}, speed 0.8 and no suicide.
		string[] c = row.Split(',');
		var e = Prefab(c[0]);
		var ec = e.AddComponent<EnemyController>();
		ec.EnemyType = (EnemyController.EmType)int.Parse(c[1]);
		ec.HP = int.Parse(c[2]);
		ec.FirePower = new[] { int.Parse(c[3]), int.Parse(c[4]), int.Parse(c[5]) };
		// InvariantCulture keeps "0.8" parsing as 0.8 under locales that use a comma as the
		// decimal separator.
		ec.MoveSpeed = float.Parse(c[6], System.Globalization.CultureInfo.InvariantCulture);
		// Only the exact text "1" sets Suicide; any other value leaves it false.
		ec.Suicide = c[7] == "1";
		ec.BreakEff = 1;
		ec.FireSE = new[] { 45 };
		ec.GasEffPos = Obj("GasEffPos", e.transform, -20, 0).transform;
		// The enemy offsets (-20 and -150) mirror the units' +20 and +150, pointing toward the own
		// HQ on the left.
		ec.FireEffPos = Obj("FireEffPos", e.transform, -150, 0).transform;
		ec.Lifebar = Img("LifeBar", e.transform, 0, 30);
		// Same event set as the unit Fire clip, but in a 1.2-second Attack clip with every event
		// at 0.6 s.
		Anim(e, "Attack", Clip(1.2f, true, (0.6f, "OpenAttack", 0), (0.6f, "AttackEffect", 0), (0.6f, "ShotGasEffect", 2), (0.6f, "UnitSE", 0)));
		e.AddComponent<BoxCollider2D>().size = new Vector2(20, 20);
		return e;
	}
}

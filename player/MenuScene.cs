// The player's "MainMenu" and "Result" builders.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// MainMenu puts four menu managers, plus ad and BGM components, on one MainMenu object and
	/// builds the chapter, organize, recruit, option and aggressor canvases under MainmenuCanvas,
	/// sized by the commander count.
	/// </summary>
	static void MainMenu()
	{
		// count sizes the per-commander arrays: operator images, buttons and recruit images, one
		// per Content row.
		int count = Content.CommanderCount;
		var menu = Obj("MainMenu");
		var mmm = menu.AddComponent<MainMenuManager>();
		var rrm = menu.AddComponent<RecRuitManager>();
		var cmm = menu.AddComponent<ChapterMenuManager>();
		var omm = menu.AddComponent<OptionMenuManager>();
		menu.AddComponent<ShowAds>().zoneId = "rewardedVideo";
		menu.AddComponent<StartBGM>().UseStartBGM = 0;

		var canvas = Obj("MainmenuCanvas", menu.transform);
		mmm.MainmenuCanvas = canvas;
		mmm.BattleUICanvas = Obj("BattleUICanvas", canvas.transform);
		// Five base canvases in fixed order, and only ChapterCanvas starts active; indexes 0
		// chapter, 1 organize, 2 recruit, 3 option and 4 aggressor are used below.
		mmm.BaseCanvas = new[] { "ChapterCanvas", "OrganizeCanvas", "RecruitCanvas", "OptionCanvas", "AggressorCanvas" }
			.Select(n => Obj(n, canvas.transform, 0, 0, n == "ChapterCanvas")).ToArray();
		Transform chapter = mmm.BaseCanvas[0].transform, organize = mmm.BaseCanvas[1].transform;

		// 章とステージ
		mmm.ChapterSet = Objs("Chapter", 5, chapter);
		mmm.ChapterBack = Anim(Obj("ChapterBack", chapter));
		// Chapter tabs sit at x = 0, 150, …, 600, each with validValue i * 3: 0, 3, 6, 9, 12 for
		// chapters 1 to 5.
		for (int i = 0; i < 5; i++)
			Txt("ChapterTab" + i, chapter, "第" + (i + 1) + "章", 150 * i, 300).gameObject.AddComponent<ChapterProgressionChecker>().validValue = i * 3;
		// Stage buttons 0–2 go under chapter 0 and 3–4 under chapter 1, and their labels match the
		// titles Content gives stages 0–4.
		cmm.StageButton = new[]
		{
			Txt("StageButton0", mmm.ChapterSet[0].transform, "1-1").gameObject,
			Txt("StageButton1", mmm.ChapterSet[0].transform, "1-2", 150).gameObject,
			Txt("StageButton2", mmm.ChapterSet[0].transform, "1-3", 300).gameObject,
			Txt("StageButton3", mmm.ChapterSet[1].transform, "2-1").gameObject,
			Txt("StageButton4", mmm.ChapterSet[1].transform, "2-2", 150).gameObject,
		};
		// An empty array, so there are no epilogue buttons.
		cmm.EpilogueButton = new GameObject[0];
		Txt("CutSceneButton0", mmm.ChapterSet[0].transform, "プロローグ", 0, -100);
		Txt("CutSceneButton1", mmm.ChapterSet[0].transform, "幕間", 150, -100);
		// CutSceneName and CutSceneNum line up with the two cut scene buttons by index: the first
		// button with 0, the second with 1.
		cmm.CutSceneName = new[] { "プロローグ", "幕間" };
		mmm.CutSceneNum = new[] { 0, 1 };
		cmm.InfoBack = Obj("StageInfo", mmm.BattleUICanvas.transform, 300, 0);
		// Five info texts, 40 apart downward (y = 0, -40, …, -160), one per StageInfo line.
		cmm.InfoText = Enumerable.Range(0, 5).Select(i => Txt("InfoText" + i, cmm.InfoBack.transform, "", 0, -40 * i)).ToArray();
		cmm.ScrambleButton = Anim(Obj("ScrambleButton", mmm.BattleUICanvas.transform));
		mmm.ChapTeamNum = Txt("ChapTeamNum", mmm.BattleUICanvas.transform, "A");
		mmm.OrgaCakes_chap = Objs("ChapTeamCake", 5, chapter);
		mmm.AggressorButton = Txt("AggressorButton", mmm.BattleUICanvas.transform, "AGGRESSOR").gameObject;
		// Two aggressor levels; only the first gets a label, the title of stage 30.
		mmm.AggressorLevel = Objs("AggressorLevel", 2, mmm.BaseCanvas[4].transform);
		Txt("AggressorStage30", mmm.AggressorLevel[0].transform, "AGGRESSOR 1");

		// 編成
		mmm.OrganizeUIs = new[] { Obj("OrganizeList", organize), Obj("OpeInfoWindow", organize, 0, 0, false) };
		// Only InfantryIcons starts active; the vehicle and aircraft lists start hidden.
		mmm.OpeIcons = new[] { Obj("InfantryIcons", mmm.OrganizeUIs[0].transform), Obj("VehicleIcons", mmm.OrganizeUIs[0].transform, 0, 0, false), Obj("AircraftIcons", mmm.OrganizeUIs[0].transform, 0, 0, false) };
		// OpeInfoValue is an array, so the order of these names is its index order.
		mmm.OpeInfoValue = Txts(mmm.OrganizeUIs[1].transform, "OpeName", "OpeInfo1", "OpeLevel", "OpePlus", "OpeNext", "OpeHP", "OpeLogistics",
			"OpeFireInfantry", "OpeFireVehicle", "OpeFireAircraft", "OpeBDoc", "OpeLDoc", "OpeCost", "OpeCategory");
		mmm.OperatorImages = Objs("OpeImage", count, mmm.OrganizeUIs[1].transform, false);
		// Here the buttons are prefabs; Result builds them with the same helper as scene children
		// instead.
		mmm.OpeButtons = OpeButtonPrefabs(count, i => Prefab("OpeButton" + i));
		mmm.TeamOpeArea = Obj("TeamOpeArea", organize, 0, -250).transform;
		mmm.TeamTabs = Objs("TeamTab", 5, organize);
		// Team slots at x = -300, -150, 0, 150, 300 under TeamOpeArea.
		mmm.TeamImagePos = Enumerable.Range(0, 5).Select(i => Obj("TeamPos" + i, mmm.TeamOpeArea, -300 + 150 * i).transform).ToArray();
		mmm.TeamInfo = new[] { Txt("TeamName", organize, "", 0, -150) };
		mmm.OrgaCakes = Objs("TeamCake", 5, organize);

		// 招聘
		mmm.WaitGear = Obj("WaitGear", canvas.transform, 0, 0, false);
		Txt("RecruitButton", mmm.BaseCanvas[2].transform, "招聘する");
		var paper = Obj("RedPaperCanvas", menu.transform, 0, 0, false);
		mmm.RedPaperCanvas = paper;
		// The recruit clip lasts 2 s and calls SetRandomize at 0.3 s, UseSE with 40 at 0.6 s and
		// ShowOperator at 1.5 s; the sender is given rrm through RRM.
		Anim(paper, "", Clip(2f, false, (0.3f, "SetRandomize", 0), (0.6f, "UseSE", 40), (1.5f, "ShowOperator", 0)));
		paper.AddComponent<RedPaperSender>().RRM = rrm;
		rrm.OperatorImage = Objs("RecruitImage", count, paper.transform, false);
		rrm.OpeNameText = Txt("RecruitName", paper.transform);
		rrm.OpeNameTextShadow = Txt("RecruitNameShadow", paper.transform);
		rrm.Subtitle = Txt("RecruitSubtitle", paper.transform);
		rrm.ExitRecButton = Txt("ExitRecButton", paper.transform, "戻る", 0, -300, false).gameObject;
		// Five percentages adding to 100 (40 + 30 + 20 + 10 + 0); rarities 1 to 4 come from column
		// 15 of the commander rows.
		rrm.PrizeParcentage = new[] { 40, 30, 20, 10, 0 };
		rrm.Rare1 = Content.Rarity(1);
		rrm.Rare2 = Content.Rarity(2);
		rrm.Rare3 = Content.Rarity(3);
		rrm.Rare4 = Content.Rarity(4);

		// 設定
		var option = mmm.BaseCanvas[3];
		omm.OptionAnim = Anim(option);
		omm.SettingText = Txts(option.transform, "BGMSetting", "SESetting", "SpeedSetting");
		omm.TipButtons = Objs("TipButton", 3, option.transform);
		omm.TipsHelp = Obj("TipsHelp", option.transform, 0, 0, false);
		// The three tip texts start inactive, labelled with the tip number 1 to 3.
		omm.TipsTexts = Enumerable.Range(0, 3).Select(i => Txt("TipsText" + i, omm.TipsHelp.transform, "ヒント" + (i + 1), 0, 0, false).gameObject).ToArray();

		var debug = Obj("DebugInfo", menu.transform, -500, 300).AddComponent<DebugInfoSet>();
		// Txts keeps the order of the names, so d[0] to d[7] fill the debug fields one by one.
		Text[] d = Txts(debug.transform, "DebugOpeCount", "DebugTeam0", "DebugTeam1", "DebugTeam2", "DebugTeam3", "DebugTeam4", "DebugProgress", "DebugVersion");
		debug.GetOpeLengh = d[0];
		debug.Team0 = d[1];
		debug.Team1 = d[2];
		debug.Team2 = d[3];
		debug.Team3 = d[4];
		debug.Team4 = d[5];
		debug.Progress = d[6];
		debug.Version = d[7];
	}

	/// <summary>One button per commander, inactive, its Text holding the commander's name.</summary>
	static GameObject[] OpeButtonPrefabs(int count, System.Func<int, GameObject> make)
	{
		// Names come from GlobalManager.Singleton.Ope.OpeList, so the global manager built in
		// Title must still exist and its list must hold at least count entries.
		var names = GlobalManager.Singleton.Ope.OpeList;
		return Enumerable.Range(0, count).Select(i =>
		{
			var b = make(i);
			// Each button gets a Text with the name and an Image, then is deactivated.
			b.AddComponent<Text>().text = names[i].OpeName;
			b.AddComponent<Image>();
			b.SetActive(false);
			return b;
		}).ToArray();
	}

	// --- リザルト ---

	static void Result()
	{
		// Result builds its commander buttons as scene children under OpesButtons, which
		// rm.OpeImages then refers to.
		var buttons = Obj("OpesButtons");
		buttons.AddComponent<OpesButtons>();
		// The returned array is not kept; the buttons are reached through their parent.
		OpeButtonPrefabs(Content.CommanderCount, i => Obj("OpeButton" + i, buttons.transform));
		var result = Obj("Result");
		var rm = result.AddComponent<ResultManager>();
		// The result clip lasts 2 s, calls ResultSE with 57 at 0.5 s and ResultGetEXP at 1 s;
		// StartBGM uses 3.
		Anim(result, "", Clip(2f, false, (0.5f, "ResultSE", 57), (1f, "ResultGetEXP", 0)));
		result.AddComponent<StartBGM>().UseStartBGM = 3;
		rm.ResultText = Txts(result.transform, "ResultEXP", "ResultLv0", "ResultLv1", "ResultLv2", "ResultLv3", "ResultLv4", "ResultReward");
		rm.NextEXPText = Enumerable.Range(0, 5).Select(i => Txt("NextEXP" + i, result.transform)).ToArray();
		rm.LvUPImage = Enumerable.Range(0, 5).Select(i => Txt("LvUP" + i, result.transform, "LEVEL UP!", 0, 0, false).gameObject).ToArray();
		rm.OpeImages = buttons.GetComponent<OpesButtons>();
		rm.MainCanvas = result.transform;
		rm.OpeImageParentTarget = Obj("ResultOpes", result.transform).transform;
		// Five result slots, spaced like the team slots: x = -300 to 300 in steps of 150.
		rm.OpeImagePos = Enumerable.Range(0, 5).Select(i => Obj("ResultPos" + i, rm.OpeImageParentTarget, -300 + 150 * i).transform).ToArray();
		rm.RewardOpePoint = Obj("RewardOpe", result.transform, 0, -250).transform;
	}
}

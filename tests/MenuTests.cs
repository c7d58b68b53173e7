/*
 * Drives the main menu through typed commands and checks what each screen shows and what it stores
 * in DataManager. Chapter and stage selection leads into the Battle or Event scene, while team
 * editing, recruiting, rarity bands and options change DataManager lists and settings. Several
 * tests call Restart on the same save folder to show that a change was written to disk and not
 * only held in memory. RecRuitManager fields are overwritten in some tests so that its random
 * draws become predictable.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void ChapterAndStageSelectionStartsTheBattle()
	{
		ToMenu();
		// Switching chapter shows one chapter's panel and hides the other.
		Run("MainMenuManager.SwitchChapterMenu 1");
		Assert.True(Obj("Chapter1"));
		Assert.False(Obj("Chapter0"));
		Run("MainMenuManager.SwitchChapterMenu 0", "MainMenuManager.SetStageSelect 1");
		Assert.True(Obj("StageInfo"));
		Assert.Equal("1-2 嵐の夜", TextOf("InfoText0"));
		Assert.Equal("制限時間 180秒", TextOf("InfoText4"));
		// One second is enough for StartBattle to load the Battle scene with the picked stage.
		Run("MainMenuManager.StartBattle", "wait 1");
		Assert.Equal("Battle", Host.SceneName);
		Assert.Equal(1, GM.SelectStage);
	}

	[Fact]
	public void StartBattleWithNothingPickedStays_CutSceneGoesToItsEvent()
	{
		ToMenu();
		// With no stage picked, StartBattle leaves the menu where it is.
		Run("MainMenuManager.StartBattle", "wait 1");
		Assert.Equal("MainMenu", Host.SceneName);
		Run("MainMenuManager.CutSceneSelect 1");
		Assert.Equal("幕間", TextOf("InfoText0"));
		Assert.Equal("なし", TextOf("InfoText1"));
		// After a cut scene has been picked, the same button loads the Event scene and shows only
		// that cut scene's event set.
		Run("MainMenuManager.StartBattle", "wait 1");
		Assert.Equal("Event", Host.SceneName);
		Assert.True(Obj("EventSet1"));
		Assert.False(Obj("EventSet0"));
	}

	[Fact]
	public void StagesChaptersAndAggressorOpenWithProgression()
	{
		ToMenu();
		// A fresh save opens only stages 0 and 1, no second chapter tab and no aggressor button.
		Assert.True(Obj("StageButton1"));
		Assert.False(Obj("StageButton2"));
		Assert.False(Obj("ChapterTab1"));
		Assert.False(Obj("AggressorButton"));
		DM.AllProgression = 31;
		DM.DataSave();
		Restart();
		DM.AllProgression = 31;
		// With progression above zero, GameStart goes straight to the menu.
		Run("TitleManager.GameStart", "wait 1");
		Run("MainMenuManager.SwitchChapterMenu 1");
		Assert.True(Obj("StageButton3"));
		Assert.True(Obj("ChapterTab1"));
		Assert.True(Obj("AggressorButton"));
		// Picking aggressor level 1 shows its panel only and stores the tab in GM.
		Run("MainMenuManager.SwitchBaseMenu 4", "MainMenuManager.InputAggressorLevel 1");
		Assert.True(Obj("AggressorLevel1"));
		Assert.False(Obj("AggressorLevel0"));
		Assert.Equal(1, GM.SelectAggressorTab);
	}

	[Fact]
	public void MenuTabsShowTheirCanvasAndOwnedCommandersTiled()
	{
		ToMenu();
		// Owning operators 5, 8 and 13 shows their buttons in the vehicle tab.
		DM.GetOpeList[5] = 1;
		DM.GetOpeList[8] = 1;
		DM.GetOpeList[13] = 1;
		Run("MainMenuManager.SwitchBaseMenu 1", "MainMenuManager.SwitchUnitTab 1");
		Assert.True(Obj("OrganizeCanvas"));
		Assert.False(Obj("ChapterCanvas"));
		Assert.False(Obj("BattleUICanvas"));
		Assert.True(Obj("VehicleIcons"));
		Assert.False(Obj("InfantryIcons"));
		var tiled = Obj("VehicleIcons").transform;
		Assert.Equal(new[] { "OpeButton5", "OpeButton8", "OpeButton13" }, Enumerable.Range(0, tiled.childCount).Select(tiled.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));
		// Active icons are laid out in index order 145 units apart, starting at 0.
		Assert.Equal(new float[] { 0, 145, 290 }, Enumerable.Range(0, tiled.childCount).Select(tiled.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.localPosition.x));
		Run("MainMenuManager.OpeLongPress 5", "MainMenuManager.SwitchOrganizeInfo");
		Assert.True(Obj("OrganizeList"));
		Assert.False(Obj("OpeInfoWindow"));
		Run("MainMenuManager.SwitchBaseMenu 0");
		Assert.True(Obj("BattleUICanvas"));
	}

	[Fact]
	public void SquadEditsAreShownAndAFullTeamIsSaved()
	{
		ToMenu();
		DM.EXPList[3] = 5;
		Run("MainMenuManager.SwitchBaseMenu 1", "MainMenuManager.OpeLongPress 3");
		var godspeed = GlobalManager.Singleton.Ope.OpeList[3];
		Assert.Equal(godspeed.JPName, TextOf("OpeName"));
		// 5 EXP is level 1 with 11 − 5 = 6 left to the next level.
		Assert.Equal("1", TextOf("OpeLevel"));
		Assert.Equal("6", TextOf("OpeNext"));
		Assert.Equal(godspeed.HP.ToString(), TextOf("OpeHP"));
		Assert.Equal(godspeed.CategoryName_JP, TextOf("OpeCategory"));
		Assert.True(Obj("OpeImage3"));
		// At the top EXP total the panel shows level 99 and 0 to next, after UpdateOperatorState
		// recomputes levels.
		DM.EXPList[3] = GM.EXP_Total[98];
		GlobalManager.Singleton.Ope.UpdateOperatorState();
		Run("MainMenuManager.OpeLongPress 3");
		Assert.Equal("99", TextOf("OpeLevel"));
		Assert.Equal("0", TextOf("OpeNext"));

		// Pressing operator 1, already in the team, changes nothing; pressing 9 next puts it into
		// that slot.
		Run("MainMenuManager.OpeShortPress 1");
		Assert.Equal(new[] { 0, 1, 2, 3, 4 }, DM.Team0);
		Run("MainMenuManager.OpeShortPress 9");
		Assert.Equal(new[] { 0, 9, 2, 3, 4 }, DM.Team0);
		// Operator 8 is not owned here, so pressing it leaves the team as is and shows no button
		// for it in the team area.
		Run("MainMenuManager.OpeShortPress 8");
		Assert.Equal(new[] { 0, 9, 2, 3, 4 }, DM.Team0);
		var area = Obj("TeamOpeArea").transform;
		Assert.DoesNotContain(Enumerable.Range(0, area.childCount).Select(area.GetChild), t => t.name == "OpeButton8" && t.gameObject.activeSelf);

		// The edited team survives a restart.
		Restart();
		Assert.Equal(new[] { 0, 9, 2, 3, 4 }, DM.Team0);
	}

	[Fact]
	public void TeamsWrapBothWaysAndResetClearsOnlyTheSlots()
	{
		ToMenu();
		// The team letter wraps from A back to E, and two steps forward from E reach B.
		Run("MainMenuManager.ChangeTeamInChap 0");
		Assert.Equal("E", TextOf("ChapTeamNum"));
		Run("MainMenuManager.ChangeTeamInChap 1", "MainMenuManager.ChangeTeamInChap 1");
		Assert.Equal("B", TextOf("ChapTeamNum"));
		Run("MainMenuManager.SwitchBaseMenu 1");
		Assert.Equal("Team Beignet", TextOf("TeamName"));
		// Reset hides every operator button in the team area but leaves DM.Team1 as it was.
		Run("MainMenuManager.TeamReset");
		var area = Obj("TeamOpeArea").transform;
		Assert.All(Enumerable.Range(0, area.childCount).Select(area.GetChild), t => Assert.False(t.gameObject.activeSelf && t.name.StartsWith("OpeButton")));
		Assert.Equal(new[] { 4, 3, 2, 1, 0 }, DM.Team1);
		// After the reset, pressing an operator still does not change the stored team.
		Run("MainMenuManager.OpeShortPress 6");
		Assert.Equal(new[] { 4, 3, 2, 1, 0 }, DM.Team1);
	}

	[Fact]
	public void RecruitAfterTheAdShowsACommanderAndRaisesItsCount()
	{
		ToMenu();
		// Two seconds after the ad the recruit screen has replaced the main menu canvas.
		Run("MainMenuManager.SwitchBaseMenu 2", "MainMenuManager.RecRuitStart", "wait 2");
		Assert.False(Obj("MainmenuCanvas"));
		string name = TextOf("RecruitName");
		// The shown name must match an operator, whose index then picks the expected image.
		int n = GlobalManager.Singleton.Ope.OpeList.ToList().FindIndex(o => o.OpeName == name);
		Assert.True(n >= 0);
		Assert.Contains(GlobalManager.Singleton.Ope.OpeList[n].JPName, TextOf("RecruitSubtitle"));
		Assert.True(Obj("RecruitImage" + n));
		Assert.True(Obj("ExitRecButton"));
		// The count is read before leaving and checked again after a restart, so the recruit has
		// already been saved.
		int count = DM.GetOpeList[n];
		Run("MainMenuManager.ExitRedPaper");
		Assert.True(Obj("RecruitCanvas"));
		Assert.False(Obj("RecruitImage" + n));
		Restart();
		Assert.Equal(count, DM.GetOpeList[n]);
		Assert.True(count >= 1);
	}

	[Fact]
	public void RecruitTextForNewOwnedAndMaximumCommanders()
	{
		ToMenu();
		var rrm = Find<RecRuitManager>();
		// With every rarity list holding only operator 9, each draw is operator 9.
		rrm.Rare1 = rrm.Rare2 = rrm.Rare3 = rrm.Rare4 = new[] { 9 };
		string jp = GlobalManager.Singleton.Ope.OpeList[9].JPName;
		// The count goes from 0 to 1 as new, from 5 to 6 as a bonus, and stays at 100 at the
		// maximum.
		foreach (var (before, text, after) in new[] { (0, "が仲間になった！", 1), (5, "に能力ボーナス！", 6), (100, "の能力ボーナスは最大です。", 100) })
		{
			DM.GetOpeList[9] = before;
			Run("RecRuitManager.RandomizeObtain", "RecRuitManager.ShowOpeImage");
			Assert.Equal(jp + text, TextOf("RecruitSubtitle"));
			Assert.Equal(after, DM.GetOpeList[9]);
		}
	}

	[Fact]
	public void RarityBandsPickFromTheirLists()
	{
		ToMenu();
		var rrm = Find<RecRuitManager>();
		var names = GlobalManager.Singleton.Ope.OpeList;
		// PrizeParcentage weights the bands; all weight on the first band means every draw comes
		// from Rare1.
		rrm.PrizeParcentage = new[] { 100, 0, 0, 0, 0 };
		for (int i = 0; i < 30; i++)
		{
			Run("RecRuitManager.RandomizeObtain");
			Assert.Contains(rrm.Rare1, n => names[n].OpeName == TextOf("RecruitName"));
		}
		// With all weight on the fourth band, 30 draws never hit Rare2 or Rare3.
		rrm.PrizeParcentage = new[] { 0, 0, 0, 100, 0 };
		for (int i = 0; i < 30; i++)
		{
			Run("RecRuitManager.RandomizeObtain");
			Assert.DoesNotContain(rrm.Rare2.Concat(rrm.Rare3), n => names[n].OpeName == TextOf("RecruitName"));
		}
	}

	[Fact]
	public void SkippedOrFailedAdLeavesTheRecruitStep()
	{
		ToMenu();
		foreach (var result in new[] { "Skipped", "Failed" })
		{
			// After a skipped or failed ad, the wait gear and the red paper canvas are gone and
			// the menu still switches tabs.
			Run("MainMenuManager.RecRuitStart", "ShowAds.HandleShowResult " + result);
			Assert.False(Obj("WaitGear"));
			Assert.False(Obj("RedPaperCanvas"));
			Run("MainMenuManager.SwitchBaseMenu 3");
			Assert.True(Obj("OptionCanvas"));
			// Leaving the red paper screen resets the state for the next case.
			Run("wait 0.1", "MainMenuManager.ExitRedPaper");
		}
	}

	[Fact]
	public void OptionsToggleCycleAndAreSaved()
	{
		ToMenu();
		var bgm = GlobalManager.Singleton.Sound.GetComponent<AudioSource>();
		// Each BGM tap flips the setting and stops or restarts the BGM source.
		Run("MainMenuManager.SwitchBaseMenu 3", "OptionMenuManager.TouchUI 0");
		Assert.Equal("OFF", TextOf("BGMSetting"));
		Assert.False(bgm.isPlaying);
		Run("OptionMenuManager.TouchUI 0");
		Assert.Equal("ON", TextOf("BGMSetting"));
		Assert.True(bgm.isPlaying);
		Run("OptionMenuManager.TouchUI 1");
		Assert.Equal("OFF", TextOf("SESetting"));
		// Speed button 3 cycles normal, 1.5×, another setting and back to normal in three taps;
		// button 2 sets 2× directly.
		Run("OptionMenuManager.TouchUI 3");
		Assert.Equal("1.5倍", TextOf("SpeedSetting"));
		Run("OptionMenuManager.TouchUI 3", "OptionMenuManager.TouchUI 3");
		Assert.Equal("通常", TextOf("SpeedSetting"));
		Run("OptionMenuManager.TouchUI 2");
		Assert.Equal("2倍", TextOf("SpeedSetting"));

		// A tip opens its text and hides the tip buttons, and -1 closes the help.
		Run("OptionMenuManager.TouchUI 4", "OptionMenuManager.SetTipsUI 1");
		Assert.True(Obj("TipsText1"));
		Assert.False(Obj("TipButton0"));
		Run("OptionMenuManager.SetTipsUI -1");
		Assert.False(Obj("TipsHelp"));
		Assert.True(Obj("TipButton0"));

		// Speed 2.0, SE off and BGM on are read back after a restart.
		Restart();
		Assert.Equal(2.0f, DM.GameSpeed);
		Assert.False(DM.UseSE);
		Assert.True(DM.UseBGM);
	}
}

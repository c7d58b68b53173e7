/*
 * Checks that save files are written, read back and converted from the older layout, and that
 * levels, stats and the looping rain sound follow their inputs. Save tests write values through
 * DataManager or build the bytes directly, then call Restart on the same folder and read
 * DataManager again. The level tests tie GM.EXP_Total to operator levels and stats, and the last
 * test steps LoopingAudioSource frame by frame.
 */
using System.IO;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

public class SaveAndLevelTests : GameTest
{
	[Fact]
	public void FirstStartWritesDefaults_LaterStartLoadsBoth()
	{
		Restart();
		// A first start writes both files and gives one copy of operator 0.
		Assert.True(File.Exists(SaveDir + "/ExtensionData.bin"));
		Assert.True(File.Exists(SaveDir + "/SaveData.bin"));
		Assert.Equal(1, DM.GetOpeList[0]);

		DM.AllProgression = 4;
		DM.AggressorProgression = 2;
		DM.GetOpeList[7] = 3;
		DM.EXPList[7] = 50;
		DM.Team2[4] = 7;
		DM.UseSE = false;
		DM.GameSpeed = 1.5f;
		DM.DataSave();

		Restart();
		Assert.Equal(4, DM.AllProgression);
		Assert.Equal(2, DM.AggressorProgression);
		Assert.Equal(3, DM.GetOpeList[7]);
		Assert.Equal(50, DM.EXPList[7]);
		Assert.Equal(7, DM.Team2[4]);
		Assert.False(DM.UseSE);
		Assert.Equal(1.5f, DM.GameSpeed);

		// 指揮官が 30 人だった頃の拡張データも読め、続けて基本データも読む
		using (var f = File.OpenWrite(SaveDir + "/ExtensionData.bin")) f.SetLength(12 + 30 * 8);
		Restart();
		Assert.Equal(3, DM.GetOpeList[7]);
		Assert.Equal(4, DM.AllProgression);
	}

	[Fact]
	public void OlderSaveWith30PairsIsReadAndRewrittenInTheNewLayout()
	{
		// The older layout: 30 pairs of copy count and EXP, then team ids written slot by slot
		// across the five teams, so team t's slot i holds t × 5 + i and Team1 becomes 5 to 9.
		using (var w = new BinaryWriter(File.Create(SaveDir + "/SaveData.bin")))
		{
			for (int i = 0; i < 30; i++) { w.Write(i == 29 ? 5 : 1); w.Write(i * 10); }
			for (int i = 0; i < 5; i++)
				for (int team = 0; team < 5; team++) w.Write(team * 5 + i);
			w.Write(3);
			w.Write(1);
			w.Write(false);
			w.Write(true);
			w.Write(2.0);
		}
		Restart();
		Assert.Equal(5, DM.GetOpeList[29]);
		Assert.Equal(290, DM.EXPList[29]);
		// Operator 30 is missing from the old file and stays at 0.
		Assert.Equal(0, DM.GetOpeList[30]);
		Assert.Equal(new[] { 5, 6, 7, 8, 9 }, DM.Team1);
		Assert.Equal(3, DM.AllProgression);
		Assert.False(DM.UseBGM);
		// Reading the older layout also writes ExtensionData.bin, and the next start reads both
		// files.
		Assert.True(File.Exists(SaveDir + "/ExtensionData.bin"));

		// 新形式で書き直されたので、次の起動は両方を読む
		Restart();
		Assert.Equal(290, DM.EXPList[29]);
		Assert.Equal(new[] { 5, 6, 7, 8, 9 }, DM.Team1);
		Assert.Equal(2.0f, DM.GameSpeed);
	}

	[Fact]
	public void LevelsAndStatsFollowEXPAndCopiesHeld()
	{
		Restart();
		int[] total = GM.EXP_Total;
		// EXP 24 reaches the second total, so Level is 3; the 4 copies become Plus.
		Assert.Equal(new[] { 11, 24, 40 }, total.Take(3));
		DM.EXPList[0] = 24;
		DM.GetOpeList[0] = 4;
		Run("TitleManager.GameStart", "wait 0.2");
		OperatorState o = GlobalManager.Singleton.Ope.OpeList[0];
		Assert.Equal(3, o.Level);
		Assert.Equal(4, o.Plus);
		// HP goes from the first to the second LeveledHP value in 99 equal steps, truncated, plus
		// level × step.
		Assert.Equal((int)o.LeveledHP[0] + (int)((o.LeveledHP[1] - o.LeveledHP[0]) / 99 * 3), o.HP);
		Assert.Equal(o.LeveledLogs[0] + Mathf.Floor((o.LeveledLogs[1] - o.LeveledLogs[0]) / 99 * 3), o.Logistics);
		// Firepower adds Plus on top of the truncated value for the level.
		Assert.Equal((int)(o.FireMini[0] + (o.FireMax[0] - o.FireMini[0]) / 99 * 3) + 4, o.FirePower[0]);
		Assert.Equal(o.Cost, o.DefaultCost);
		Assert.Equal("歩兵", o.CategoryName_JP);
	}

	[Fact]
	public void FixedLevelInBattleOverridesEXP()
	{
		ToMenu();
		Run("MainMenuManager.SetStageSelect 0", "MainMenuManager.StartBattle");
		// Until stops just after the load, before Starts run, so the fixed level is set in time;
		// 0.1 s later every operator is at 50.
		Until("Battle");
		var fom = Find<FieldObjManager>();
		fom.UseFixLevel = true;
		fom.FixedLevel = 50;
		Run("wait 0.1");
		Assert.All(GlobalManager.Singleton.Ope.OpeList, o => Assert.Equal(50, o.Level));
	}

	[Fact]
	public void LoopingSourceFadesUpThenDownAndStops()
	{
		var go = new GameObject("RainSound");
		var script = go.AddComponent<RainScript2D>();
		var loop = new LoopingAudioSource(script, new AudioClip { name = "Rain" });
		Assert.False(loop.AudioSource.isPlaying);
		Assert.True(loop.AudioSource.loop);

		loop.Play(0.8f);
		Assert.True(loop.AudioSource.isPlaying);
		// 20 frames of 0.025 s are 0.5 s; at one volume unit per second the fade reaches 0.5, then
		// stops at the 0.8 target.
		for (int i = 0; i < 20; i++) { Host.Frame(0.025f); loop.Update(); }
		Assert.Equal(0.5f, loop.AudioSource.volume, 3);
		for (int i = 0; i < 20; i++) { Host.Frame(0.025f); loop.Update(); }
		Assert.Equal(0.8f, loop.AudioSource.volume, 3);

		loop.Stop();
		// Stop fades down at the same rate: 0.3 after 0.5 s while still playing, then 0 and
		// stopped.
		for (int i = 0; i < 20; i++) { Host.Frame(0.025f); loop.Update(); }
		Assert.True(loop.AudioSource.isPlaying);
		Assert.Equal(0.3f, loop.AudioSource.volume, 3);
		for (int i = 0; i < 20; i++) { Host.Frame(0.025f); loop.Update(); }
		Assert.Equal(0f, loop.AudioSource.volume);
		Assert.False(loop.AudioSource.isPlaying);
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts clean, with a fresh save folder, and drives the game the way the player does:
/// scenes from the player's builders, typed commands, frames run by the engine.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string SaveDir = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		Host.Reset();
		Application.persistentDataPath = SaveDir;
	}

	public void Dispose()
	{
		Host.Reset();
		Directory.Delete(SaveDir, true);
	}

	protected static string Run(params string[] lines)
	{
		var output = new StringWriter();
		foreach (var line in lines) Commands.Run(line, output);
		return output.ToString();
	}

	/// <summary>A new start of the game, on the same save folder.</summary>
	protected static void Restart(string scene = "Title")
	{
		Host.Reset();
		Program.Start(scene);
		Run("wait 0.5");
	}

	/// <summary>Runs frames until that scene has just been loaded; its Starts have not run yet.</summary>
	protected static void Until(string scene)
	{
		for (int i = 0; i < 200 && Host.SceneName != scene; i++) Host.Frame(0.025f);
		Assert.Equal(scene, Host.SceneName);
	}

	protected static T Find<T>() where T : Component
	{
		return Host.Objects.Select(o => o.GetComponent<T>()).FirstOrDefault(c => c && (!(c is Behaviour b) || b.isActiveAndEnabled));
	}

	protected static GameObject Obj(string name) { return GameObject.Find(name); }
	protected static GameObject Named(string name) { return Host.Objects.First(o => o.name == name); }
	protected static string TextOf(string name) { return Named(name).GetComponent<UnityEngine.UI.Text>().text; }

	protected static DataManager DM { get { return GlobalManager.Singleton.Data; } }
	protected static GameManager GM { get { return GlobalManager.Singleton.Game; } }
	protected static StageSetting Stage(int n) { return GlobalManager.Singleton.Stage.Stages[n]; }

	/// <summary>From a fresh start through the opening event to the main menu.</summary>
	protected static void ToMenu()
	{
		Restart();
		Run("TitleManager.GameStart", "wait 2", "EventController.EventSkip", "wait 2");
		Assert.Equal("MainMenu", Host.SceneName);
	}

	/// <summary>From the menu into a battle on that stage, once its fade has cleared.</summary>
	protected static BattleManager ToBattle(int stage, Action<StageSetting> setUp = null, int[] team = null)
	{
		ToMenu();
		setUp?.Invoke(Stage(stage));
		if (team != null) DM.Team0 = team;
		// 読み込み後の約1秒はフェードが明けるまで次のシーン遷移も一時停止も受け付けない
		Run("MainMenuManager.SetStageSelect " + stage, "MainMenuManager.StartBattle", "wait 2");
		Assert.Equal("Battle", Host.SceneName);
		return Find<BattleManager>();
	}
}

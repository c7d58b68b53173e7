// The player's scene builders: each sets up its scene's objects and fields as a scene file would,
// with blank placeholders named for what they stand for.
using System;
using System.IO;
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Register maps each scene name to its builder in Host.Scenes; Program.Start calls it before
	/// loading the first scene, and calling it again stores the same builders.
	/// </summary>
	public static void Register()
	{
		Host.Scenes["Title"] = Title;
		Host.Scenes["MainMenu"] = MainMenu;
		Host.Scenes["Battle"] = Battle;
		Host.Scenes["Result"] = Result;
		Host.Scenes["Event"] = Event;
		Host.Scenes["RainDemo"] = RainDemo;
	}

	// --- 部品 ---

	static Transform scenePrefabs;

	/// <summary>
	/// The parent is set before localPosition, so x and y are relative to the parent, or root
	/// coordinates when parent is null; SetActive comes last.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, 0);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Objs names each object name plus its index and places it at x = step * i, y = 0.
	/// </summary>
	static GameObject[] Objs(string name, int count, Transform parent, bool active = true, float step = 0)
	{
		return Enumerable.Range(0, count).Select(i => Obj(name + i, parent, step * i, 0, active)).ToArray();
	}

	static Text Txt(string name, Transform parent, string text = "", float x = 0, float y = 0, bool active = true)
	{
		var t = Obj(name, parent, x, y, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>
	/// All texts are active, empty and at the parent's origin, in the order of names.
	/// </summary>
	static Text[] Txts(Transform parent, params string[] names)
	{
		return names.Select(n => Txt(n, parent)).ToArray();
	}

	static Image Img(string name, Transform parent, float x = 0, float y = 0)
	{
		return Obj(name, parent, x, y).AddComponent<Image>();
	}

	/// <summary>A prefab of this scene: kept under an inactive root, so it never runs.</summary>
	static GameObject Prefab(string name)
	{
		// The root is made once and reused; the bool check treats a destroyed root as missing, so
		// a new inactive root is made when needed.
		if (!scenePrefabs) scenePrefabs = Obj("ScenePrefabs", null, 0, 0, false).transform;
		return Obj(name, scenePrefabs);
	}

	/// <summary>A clip and the method names its events call, at the times given.</summary>
	static AnimationClip Clip(float length, bool loop, params (float time, string method, int value)[] events)
	{
		// Each tuple becomes one AnimationEvent with its time, method name and int parameter.
		var clip = new AnimationClip { length = length, loop = loop };
		foreach (var e in events) clip.AddEvent(new AnimationEvent { time = e.time, functionName = e.method, intParameter = e.value });
		return clip;
	}

	static Animator Anim(GameObject go, string key = null, AnimationClip clip = null)
	{
		var a = go.AddComponent<Animator>();
		// Only a non-null key stores the clip; called without one, the Animator gets no clip.
		if (key != null) a.Clips[key] = clip;
		return a;
	}

	static AudioClip[] Sounds(string name, int count)
	{
		// Clips are named name plus index: Sounds("SE", 80) gives SE0 to SE79.
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + i }).ToArray();
	}

	// --- タイトル ---

	static void Title()
	{
		// The global manager is built first, before any title object.
		BuildGlobalManager();
		var title = Obj("Title");
		title.AddComponent<TitleManager>().SetSE = new[] { 30, 31 };
		Anim(title, "", Clip(2f, false, (1f, "EventSE", 0), (1.5f, "EventSE", 1)));
		Txt("TitleLogo", title.transform, "FRONTLINE COMMAND", 0, 200);
		Txt("TitleMessage", title.transform, "タップしてスタート", 0, -200);
		var logo = Obj("TitleLogoAnim", title.transform);
		Anim(logo);
		logo.AddComponent<StartAnimSpeed>().SpeedRate = 0.5f;
		Obj("TitleCloud", title.transform, 300, 250).AddComponent<RandmizeHide>().HideRate = 10;
	}

	static void BuildGlobalManager()
	{
		var g = Obj("GlobalManager");
		g.tag = "GlobalManager";
		var global = g.AddComponent<GlobalManager>();
		var ope = g.AddComponent<OperatorManager>();
		ope.Operator = Content.CommanderPrefabs(Host.PrefabRoot);
		var data = g.AddComponent<DataManager>();
		data.CurrentVersion = 1.0f;
		// GetOpeList gets one slot per commander; only the first five, the same indexes 0–4 that
		// every team uses, are set to 1.
		data.GetOpeList = new int[Content.CommanderCount];
		for (int i = 0; i < 5; i++) data.GetOpeList[i] = 1;
		data.Team0 = new[] { 0, 1, 2, 3, 4 };
		// Team1 holds the same five commanders in reverse order.
		data.Team1 = new[] { 4, 3, 2, 1, 0 };
		data.Team2 = new[] { 0, 1, 2, 3, 4 };
		data.Team3 = new[] { 0, 1, 2, 3, 4 };
		data.Team4 = new[] { 0, 1, 2, 3, 4 };
		data.DefaultTeam = new[] { 0, 1, 2, 3, 4 };
		var scene = g.AddComponent<SceneManager>();
		scene.SceneName = new[] { "MainMenu", "Battle", "Result", "Event" };
		var game = g.AddComponent<GameManager>();
		var stage = g.AddComponent<StageManager>();
		stage.StageSet = Content.StagePrefabs(Host.PrefabRoot);
		var sound = g.AddComponent<SoundManager>();
		g.AddComponent<AudioSource>().loop = true;
		sound.BGMList = Sounds("BGM", 4);
		// 80 sound slots, 0–79; every SE number the builders pass, up to 71, falls inside this
		// range.
		sound.SEList = Sounds("SE", 80);
		var fade = Obj("Fade", g.transform);
		// The FadeOut clip calls LoadScene at its end, 0.5 s in; FadeScript holds the scene
		// manager.
		global.FadeAnim = Anim(fade, "FadeOut", Clip(0.5f, false, (0.5f, "LoadScene", 0)));
		fade.AddComponent<FadeScript>().Scene = scene;
		// GlobalManager keeps references to each manager added above.
		global.Ope = ope;
		global.Data = data;
		global.Scene = scene;
		global.Game = game;
		global.Stage = stage;
		global.Sound = sound;
	}

	// --- イベント ---

	static void Event()
	{
		var manager = Obj("EventManager");
		var em = manager.AddComponent<EventManager>();
		Anim(manager, "GetOpe", Clip(2f, false));
		em.GetText = Txt("GetText", manager.transform, "", 0, 100);
		// 映像: 第1部の最後で EndMovie、NextStep で第2部（指揮官の加入）。1 はカットシーン用
		string scenario = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenario.txt"));
		em.EventSets = new GameObject[2];
		// Both event sets are built alike; only NextStep's GetOpeInfo value differs, 5 + i: 5 for
		// set 0 and 6 for set 1.
		for (int i = 0; i < em.EventSets.Length; i++)
		{
			var set = Obj("EventSet" + i);
			var ec = set.AddComponent<EventController>();
			ec.EventAnim = Anim(set, "", Clip(3f, false, (0.5f, "EventSE", 5), (3f, "ExitAnim", 0)));
			ec.EventAnim.Clips["NextStep"] = Clip(3f, false, (1f, "EventSE", 6), (2f, "GetOpeInfo", 5 + i));
			var exit = set.AddComponent<EventAnimExit>();
			exit.SendTarget = set;
			exit.CallMessage = "EndMovie";
			ec.Scenario = new TextAsset(scenario);
			ec.UISet = Obj("EventUI", set.transform);
			ec.Subtitle = new[] { Txt("Subtitle", ec.UISet.transform, "", 0, -250), Txt("SpeakerName", ec.UISet.transform, "", -300, -180) };
			// Names[0] is the SpeakerName text's own transform, followed by the left and right
			// name points.
			ec.Names = new[] { ec.Subtitle[1].transform, Obj("NameLeft", set.transform, -300, -180).transform, Obj("NameRight", set.transform, 300, -180).transform };
			ec.StartBGM = 2;
			em.EventSets[i] = set;
		}
	}

	// --- 雨のデモ ---

	static void RainDemo()
	{
		Obj("Main Camera").AddComponent<Camera>();
		var rain = Obj("Rain").AddComponent<RainScript2D>();
		Obj("RainDemo").AddComponent<DemoScript2D>().RainScript = rain;
	}
}

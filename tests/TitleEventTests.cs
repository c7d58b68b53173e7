/*
 * Checks the persistent GlobalManager, the sound pool and BGM fades, the title screen's routing
 * and the opening event, plus the rain demo. Tests start at Title or RainDemo through Restart and
 * advance time with wait commands, reading Host.SoundLog and AudioSource fields to see what
 * played. DataManager progression decides whether GameStart leads to the opening event or the
 * menu.
 */
using System.Linq;
using DigitalRuby.RainMaker;
using UnityEngine;
using Xunit;

public class TitleEventTests : GameTest
{
	[Fact]
	public void ChangeSceneFadesThenLoadsAndTheGlobalManagerSurvives()
	{
		Restart();
		var global = GlobalManager.Singleton;
		Run("TitleManager.GameStart");
		// The fade starts at once; the scene is still Title at 0.4 s and Event by 0.6 s.
		Assert.True(global.FadeAnim.GetBool("FadeOut"));
		Run("wait 0.4");
		Assert.Equal("Title", Host.SceneName);
		Run("wait 0.2");
		Assert.Equal("Event", Host.SceneName);
		Run("wait 1.2");
		Assert.False(global.FadeAnim.GetBool("FadeOut"));
		Assert.True(GlobalManager.Singleton == global);

		// タイトルへ戻ると二つ目の GlobalManager ができるが、自分で消える
		Application.LoadLevel("Title");
		Run("wait 0.1");
		Assert.Single(GameObject.FindGameObjectsWithTag("GlobalManager"));
		Assert.True(GlobalManager.Singleton == global);
	}

	[Fact]
	public void SoundPoolRotatesAndBGMFadesBetweenTracks()
	{
		Restart();
		var sm = GlobalManager.Singleton.Sound;
		Run("wait 2");
		var bgm = sm.GetComponent<AudioSource>();
		Assert.Equal("BGM1", bgm.clip.name);
		Assert.True(bgm.isPlaying);

		// タイトルのクリップが二つ鳴らしたので、次は 2 番の音源から
		for (int i = 0; i < 51; i++) sm.PlaySE(i, 1);
		Assert.Equal("SE50", Obj("SEObject2").GetComponent<AudioSource>().clip.name);
		Assert.Equal("SE1", Obj("SEObject3").GetComponent<AudioSource>().clip.name);
		Host.SoundLog.Clear();
		// The delayed sound takes the next source, 3, with pitch 1.5.
		sm.PlayDelaySE(60, 1.5f, 0.5f);
		Assert.Equal(new[] { "SE60" }, Host.SoundLog);
		Assert.Equal(1.5f, Obj("SEObject3").GetComponent<AudioSource>().pitch);

		// Halfway through the fade-out the old track is still set at about half volume; it is
		// swapped for BGM2 and back at full volume a second later.
		Run("SoundManager.SetBGM 2", "wait 0.5");
		Assert.Equal("BGM1", bgm.clip.name);
		Assert.Equal(0.5f, bgm.volume, 1);
		Run("wait 0.6");
		Assert.Equal("BGM2", bgm.clip.name);
		Assert.True(bgm.isPlaying);
		Run("wait 1");
		Assert.Equal(1f, bgm.volume, 2);
		Run("SoundManager.StopBGM");
		Assert.False(bgm.isPlaying);
		Run("SoundManager.PlayBGM");
		Assert.True(bgm.isPlaying);
	}

	[Fact]
	public void SoundSettingsOff_SEIsSilentAndBGMIsOnlySwapped()
	{
		Restart();
		var sm = GlobalManager.Singleton.Sound;
		DM.UseSE = false;
		DM.UseBGM = false;
		Host.SoundLog.Clear();
		// With both settings off nothing is logged, and SetBGM only changes the clip without
		// playing it.
		sm.PlayDelaySE(4, 1, 0);
		Run("SoundManager.PlaySE 3", "SoundManager.SetBGM 3", "wait 0.1");
		Assert.Empty(Host.SoundLog);
		var bgm = sm.GetComponent<AudioSource>();
		Assert.Equal("BGM3", bgm.clip.name);
		Assert.False(bgm.isPlaying);
	}

	[Fact]
	public void TitleStartsTheOpeningEventOnce()
	{
		Restart();
		Run("wait 1");
		Assert.Contains("SE30", Host.SoundLog);
		// The first GameStart already begins the move to the event, so setting progression
		// afterwards does not send it to the menu.
		Run("TitleManager.GameStart");
		DM.AllProgression = 1;
		Run("TitleManager.GameStart", "wait 1");
		Assert.Equal("Event", Host.SceneName);
		Assert.Equal(0, GM.SelectEventScene);
	}

	[Fact]
	public void TitleGoesToTheMenuOnceTheOpeningIsDone()
	{
		Restart();
		DM.AllProgression = 1;
		Run("TitleManager.GameStart", "wait 1");
		Assert.Equal("MainMenu", Host.SceneName);
	}

	[Fact]
	public void OpeningEventStepsSubtitlesGrantsACommanderAndEnds()
	{
		Restart();
		Run("TitleManager.GameStart", "wait 1");
		Assert.Equal("Event", Host.SceneName);
		Assert.False(Obj("EventSet1"));
		Assert.Equal("前線へようこそ。", TextOf("Subtitle"));
		Assert.Equal("ハル", TextOf("SpeakerName"));

		// NextText right after the scene starts leaves the first line; after 3 s it advances.
		Run("EventController.NextText");
		Assert.Equal("前線へようこそ。", TextOf("Subtitle"));
		Run("wait 3", "EventController.NextText");
		Assert.Equal("ここを守り抜くぞ。", TextOf("Subtitle"));
		Run("EventController.NextText", "wait 2");
		Assert.Equal("アキ", TextOf("SpeakerName"));
		Assert.Equal("了解しました。", TextOf("Subtitle"));
		// The second speaker's name is placed to the right, past x = 200.
		Assert.True(Obj("SpeakerName").transform.position.x > 200);

		Run("EventController.NextText", "EventController.NextText");
		Assert.False(Obj("EventUI"));
		Run("EventController.NextText", "wait 3");
		// 最後の @end の後も進行を受けて落ちない
		Assert.Equal("", Run("EventController.EndMovie", "EventController.NextText", "wait 3"));
		Assert.Equal(1, DM.GetOpeList[5]);
		Assert.Equal(GlobalManager.Singleton.Ope.OpeList[5].JPName + "が仲間になった！", TextOf("GetText"));

		Run("EventController.EventSkip", "wait 2");
		Assert.Equal("MainMenu", Host.SceneName);
		// The opening sets progression to 1 and grants one copy of operator 5; both survive a
		// restart.
		Restart();
		Assert.Equal(1, DM.AllProgression);
		Assert.Equal(1, DM.GetOpeList[5]);
	}

	[Fact]
	public void EventGrantsAnOwnedCommanderNoMoreAndSkipKeepsProgression()
	{
		Restart();
		DM.GetOpeList[5] = 2;
		DM.AllProgression = 3;
		GM.SelectEventScene = 0;
		GlobalManager.Singleton.Scene.ChangeScene(3);
		// With operator 5 already owned, the event grants no copy and leaves GetText empty.
		Run("wait 4", "EventController.NextText", "EventController.NextText", "EventController.NextText", "EventController.NextText", "wait 3");
		Assert.Equal(2, DM.GetOpeList[5]);
		Assert.Equal("", TextOf("GetText"));
		Run("EventController.EventSkip", "wait 2");
		Assert.Equal("MainMenu", Host.SceneName);
		// Skipping keeps the existing progression of 3.
		Assert.Equal(3, DM.AllProgression);
	}

	[Fact]
	public void RainDemoPansTheCameraAndSetsTheRain()
	{
		Restart("RainDemo");
		// Holding the right arrow for one second pans the camera to about 1.78; two seconds of
		// left arrow take it past −1.7.
		Run("key RightArrow 1");
		Assert.Equal(1.78f, Camera.main.transform.position.x, 1);
		Run("key LeftArrow 2");
		Assert.True(Camera.main.transform.position.x < -1.7f);
		Run("DemoScript2D.RainSliderChanged 0.5", "DemoScript2D.CollisionToggleChanged true");
		var rain = Find<RainScript2D>();
		Assert.Equal(0.5f, rain.RainIntensity);
		// The collision toggle sets every mask bit when on and clears them all when off.
		Assert.Equal(~0, (int)rain.CollisionMask);
		Run("DemoScript2D.CollisionToggleChanged false");
		Assert.Equal(0, (int)rain.CollisionMask);
	}
}

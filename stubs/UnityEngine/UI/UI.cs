// Stand-in for Unity's UI and ads (not Unity): graphics keep their colour and text; the ad shows
// nothing and reports Finished at the next frame.
using System;

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = new Color(1, 1, 1, 1);
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic { }
}

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(string zoneId, ShowOptions options)
		{
			Host.nextFrame.Add(() => options.resultCallback?.Invoke(ShowResult.Finished));
		}
	}
}

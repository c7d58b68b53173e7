// Stand-in for the Unity engine (not Unity): animator, audio, camera, 2D colliders and assets.
// Nothing is drawn or heard; the animator only keeps time and sends its clips' events.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length = 1;
		public bool loop;
		public readonly List<AnimationEvent> events = new List<AnimationEvent>();
		/// <summary>Kept in time order, so the animator sends them as it passes them.</summary>
		public void AddEvent(AnimationEvent e)
		{
			int at = events.FindLastIndex(x => x.time <= e.time) + 1;
			events.Insert(at, e);
		}
	}

	/// <summary>
	/// Clips are keyed by the parameter that starts them; the clip under "" plays each time the object
	/// is enabled. Events passed are sent with SendMessage to this object.
	/// </summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public Dictionary<string, AnimationClip> Clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly List<Playing> playing = new List<Playing>();

		class Playing { public string key; public AnimationClip clip; public float time; public int next, frame; }

		public void SetBool(string name, bool value)
		{
			bool was = GetBool(name);
			parameters[name] = value;
			if (value && !was) Play(name);
			if (!value) playing.RemoveAll(p => p.key == name);
		}
		public void SetTrigger(string name) { Play(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

		void Play(string key)
		{
			if (!Clips.TryGetValue(key, out AnimationClip clip)) return;
			playing.RemoveAll(p => p.key == key);
			playing.Add(new Playing { key = key, clip = clip, frame = Host.frame });
		}

		internal void Enabled() { playing.Clear(); Play(""); }
		internal void StopAll() { playing.Clear(); parameters.Clear(); }

		internal void Advance(float dt)
		{
			foreach (var p in playing.ToList())
			{
				// 始まったフレームでは進めない（Start が先に済むように）
				if (p.frame == Host.frame) continue;
				p.time += dt;
				while (true)
				{
					var events = p.clip.events;
					while (p.next < events.Count && events[p.next].time <= p.time)
					{
						var e = events[p.next++];
						gameObject.SendMessage(e.functionName, e.intParameter);
						if (!playing.Contains(p) || !isActiveAndEnabled) break;
					}
					if (!playing.Contains(p) || !isActiveAndEnabled) break;
					if (p.time < p.clip.length) break;
					if (!p.clip.loop || p.clip.length <= 0) { playing.Remove(p); break; }
					p.time -= p.clip.length;
					p.next = 0;
				}
			}
		}
	}

	public class AudioClip : Object { }

	/// <summary>Plays nothing: isPlaying runs from Play until Stop or a new clip, and each start is logged.</summary>
	public class AudioSource : Behaviour
	{
		AudioClip audioClip;
		public float pitch = 1, volume = 1;
		public bool loop, playOnAwake = true;
		public int priority = 128;
		[NonSerialized] bool playingNow;

		public AudioClip clip { get { return audioClip; } set { audioClip = value; playingNow = false; } }
		public bool isPlaying { get { return playingNow; } }
		public void Play() { playingNow = true; Host.SoundLog.Add(audioClip ? audioClip.name : "(none)"); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playingNow = false; }
	}

	public class Camera : Behaviour
	{
		const float orthographicSize = 5;
		public static Camera main { get { return Host.components.OfType<Camera>().FirstOrDefault(c => c.isActiveAndEnabled); } }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = Screen.width / (float)Screen.height;
			Vector3 p = transform.position;
			return new Vector3(p.x + (v.x - 0.5f) * 2 * orthographicSize * aspect, p.y + (v.y - 0.5f) * 2 * orthographicSize, v.z);
		}
	}

	public class Collider2D : Behaviour { }

	/// <summary>A box centred on the object's world position.</summary>
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
	}

	public class Material : Object { }

	public class Skybox : Behaviour
	{
		public Material material;
	}

	public class TextAsset : Object
	{
		public string text;
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}
}

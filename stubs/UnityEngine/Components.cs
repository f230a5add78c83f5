// Stands in for Unity's engine: built-in components (renderers, camera, canvas, light, audio, animator, particles).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material material { get; set; }
		public bool enabled { get; set; } = true;
	}

	public sealed class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}

	public sealed class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60;
		public float aspect { get; set; } = 16f / 9;
	}

	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
	}

	public sealed class CanvasGroup : Behaviour
	{
	}

	public sealed class Light : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public sealed class AudioListener : Behaviour
	{
	}

	// Keeps what it is told; Play records "music <clip>", PlayOneShot "sound <clip>" in Host.Records.
	public sealed class AudioSource : Behaviour
	{
		float _start = float.MinValue;
		bool _playing;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool mute { get; set; }
		public bool loop { get; set; }
		public bool isPlaying { get { return _playing && clip != null && (loop || Time.time - _start < clip.length); } }

		public void Play()
		{
			_playing = true;
			_start = Time.time;
			if (clip != null) Host.Records.Add("music " + clip.name);
		}

		public void Stop() { _playing = false; }

		public void PlayOneShot(AudioClip clip) { if (clip != null) Host.Records.Add("sound " + clip.name); }
	}

	// Without clips no animation plays: Play sets the current state, triggers and bools are kept.
	// A clip the scene builder gives (AddClip) is started by Play or SetTrigger of its name; frames advance
	// it (Host.Frame), call its events at their times, and its end leaves the animator in its end state.
	public sealed class Animator : Behaviour
	{
		// An asset, as Unity's clips: clones of the animator share it.
		sealed class Clip : Object
		{
			public float length;
			public string endState;
			public (float time, Action call)[] events;
		}

		string _state = "";
		public readonly List<string> Triggers = new List<string>();
		readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		readonly List<Clip> _clips = new List<Clip>();
		Clip _playing;
		float _time;
		int _starts;

		// The host's placeholder for the controller's state or trigger name: a clip and the state it ends in.
		public void AddClip(string name, float length, string endState, params (float time, Action call)[] events)
		{
			_clips.Add(new Clip { name = name, length = length, endState = endState, events = events });
		}

		public void Play(string stateName)
		{
			_state = stateName;
			StartClip(stateName);
		}

		public void SetTrigger(string name)
		{
			Triggers.Add(name);
			if (_clips.Exists(c => c.name == name))
			{
				_state = name;
				StartClip(name);
			}
		}

		void StartClip(string name)
		{
			_playing = _clips.Find(c => c.name == name);
			_time = 0;
			_starts++;
		}

		// A frame of the clip playing: the events its time reaches, in their order, then its end.
		internal void Advance(float dt)
		{
			Clip clip = _playing;
			if (clip == null || !enabled || !go.activeInHierarchy) return;
			int start = _starts;
			float from = _time;
			_time += dt;
			foreach ((float time, Action call) in clip.events)
			{
				if (time < from || time >= _time && _time < clip.length) continue;
				try { call(); }
				catch (Exception e) { Host.Log(e, call.Target, call.Method.Name); }
				if (start != _starts) return;
			}
			if (_time >= clip.length)
			{
				_state = clip.endState;
				_playing = null;
			}
		}

		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { return _bools.TryGetValue(name, out bool b) && b; }
		public bool IsInTransition(int layerIndex) { return false; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(_state); }

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string _name;

		internal AnimatorStateInfo(string name) { _name = name; }

		public bool IsName(string name) { return name == _name || name == "Base Layer." + _name; }
		public int fullPathHash { get { return Animator.StringToHash("Base Layer." + _name); } }
		public int nameHash { get { return fullPathHash; } }
	}

	public class ParticleEmitter : Component
	{
		public bool enabled { get; set; } = true;
		public float maxEnergy { get; set; } = 3;
		public float minEmission { get; set; } = 50;
		public float maxEmission { get; set; } = 50;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public Vector3 worldVelocity { get; set; }
		public float angularVelocity { get; set; }
		public int particleCount { get; private set; }

		public void Simulate(float deltaTime) { }
		public void Emit() { particleCount += (int)((minEmission + maxEmission) / 2); }
		public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) { particleCount++; }
	}

	public class ParticleRenderer : Renderer
	{
	}

	public sealed class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
	}
}

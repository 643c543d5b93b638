// Stands in for the engine's legacy animation (UnityEngine.Animation, AnimationState,
// AnimationClip). Nothing moves; each clip has a state keeping its speed and time, and a state is
// playing from Play until Stop, or until its clip's length has passed at its speed.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		internal float startTime;

		public AnimationClip clip { get; internal set; }
		public string name { get; set; }
		public float speed { get; set; } = 1f;
		public float time { get; set; }
		public float weight { get; set; } = 1f;
		public bool enabled { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		internal bool playing
		{
			get
			{
				if (!enabled)
					return false;
				if (speed == 0f)
					return true;
				float t = time + (Time.time - startTime) * speed;
				return speed > 0f ? t < length : t > 0f;
			}
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		// The states belong to this very component, so a copy made by Instantiate gets its own.
		static readonly ConditionalWeakTable<Animation, List<AnimationState>> table = new ConditionalWeakTable<Animation, List<AnimationState>>();

		// Clips added with their names; replaced, never changed in place.
		KeyValuePair<string, AnimationClip>[] m_Clips = new KeyValuePair<string, AnimationClip>[0];

		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;

		List<AnimationState> States
		{
			get
			{
				List<AnimationState> states = table.GetValue(this, a => new List<AnimationState>());
				foreach (KeyValuePair<string, AnimationClip> c in m_Clips)
					if (states.Find(s => s.name == c.Key) == null)
						states.Add(new AnimationState { name = c.Key, clip = c.Value });
				if (clip != null && states.Find(s => s.name == clip.name) == null)
					states.Add(new AnimationState { name = clip.name, clip = clip });
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.Find(s => s.name == name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			List<KeyValuePair<string, AnimationClip>> list = new List<KeyValuePair<string, AnimationClip>>(m_Clips);
			list.Add(new KeyValuePair<string, AnimationClip>(newName, clip));
			m_Clips = list.ToArray();
		}

		public int GetClipCount()
		{
			return States.Count;
		}

		public bool isPlaying
		{
			get { return States.Exists(s => s.playing); }
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		/// <summary>Plays the default clip.</summary>
		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
				return false;
			foreach (AnimationState s in States)
				if (s != state)
					s.enabled = false;
			if (!state.playing)
				state.startTime = Time.time;
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in States)
			{
				s.enabled = false;
				s.time = 0f;
			}
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}
	}
}

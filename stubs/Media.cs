// Stand-in for the engine: animation and sound, with no renderer and no speaker behind them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2
	}

	public sealed class AnimationClip : Object
	{
		public float length;
	}

	public sealed class AnimationState
	{
		public string name;
		internal AnimationClip clip;
	}

	// Holds its clips in the order they were added.
	public sealed class Animation : Component, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		private AnimationState playing;
		private double startedAt;

		public WrapMode wrapMode;

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, clip = clip });
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = states.Find(s => s.name == name);
			return state == null ? null : state.clip;
		}

		public bool Play(string animation)
		{
			playing = states.Find(s => s.name == animation);
			startedAt = EngineLoop.time;
			return playing != null;
		}

		public void Stop()
		{
			playing = null;
		}

		public bool IsPlaying(string name)
		{
			return playing != null && playing.name == name && (wrapMode == WrapMode.Loop || EngineLoop.time - startedAt < playing.clip.length);
		}

		public IEnumerator GetEnumerator()
		{
			return states.GetEnumerator();
		}
	}

	public sealed class AudioClip : Object
	{
	}

	// There is no speaker: a source keeps in order what it has played, for the example and tests to read, and
	// as clips have no length here, what it plays goes on until it is stopped.
	public sealed class AudioSource : Component
	{
		public readonly List<AudioClip> played = new List<AudioClip>();
		public AudioClip clip;
		public bool loop;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			played.Add(clip);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			played.Add(clip);
		}
	}
}

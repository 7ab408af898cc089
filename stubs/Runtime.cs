// Stand-in for the engine: its levels, clock, cameras and frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Application
	{
		public static string loadedLevelName { get; private set; }

		// No level is stored here: this destroys every object of the scene before it, and whoever loads the level
		// then builds its scene.
		public static void LoadLevel(string name)
		{
			foreach (GameObject o in GameObject.scene.ToList()) {
				Object.Destroy(o);
			}
			EngineLoop.coroutines.Clear();
			loadedLevelName = name;
		}
	}

	public static class Time
	{
		// Each frame is one fixed step.
		public static float deltaTime { get { return EngineLoop.step; } }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();

		// The integer overload leaves out the upper bound.
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public sealed class Camera : Component
	{
		// The first live camera tagged MainCamera.
		public static Camera main
		{
			get { return GameObject.scene.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	// Not engine API: the engine's frame loop, which the example and the tests call to let game time pass.
	public static class EngineLoop
	{
		internal const float step = 0.02f;
		internal static double time;
		internal static readonly List<KeyValuePair<double, IEnumerator>> coroutines = new List<KeyValuePair<double, IEnumerator>>();

		// Lets the seconds pass in steps of 0.02 s.
		public static void Wait(float seconds)
		{
			for (int i = (int)Math.Round(seconds / step); i > 0; i--) {
				Step();
			}
		}

		// One step, as the engine orders it.
		private static void Step()
		{
			time += step;
			foreach (MonoBehaviour b in Live().Where(b => !b.awake)) {
				b.awake = true;
				b.Receive("Awake");
			}
			foreach (MonoBehaviour b in Live().Where(b => b.awake && !b.started)) {
				b.started = true;
				b.Receive("Start");
			}
			Each("FixedUpdate");
			Physics.Simulate();
			Each("Update");
			foreach (KeyValuePair<double, IEnumerator> c in coroutines.Where(c => c.Key <= time + 1e-6).ToList()) {
				coroutines.Remove(c);
				Resume(c.Value);
			}
			Each("LateUpdate");
		}

		internal static void Resume(IEnumerator routine)
		{
			if (routine.MoveNext()) {
				WaitForSeconds wait = routine.Current as WaitForSeconds;
				coroutines.Add(new KeyValuePair<double, IEnumerator>(time + (wait == null ? 0 : wait.seconds), routine));
			}
		}

		private static List<MonoBehaviour> Live()
		{
			return GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		private static void Each(string message)
		{
			foreach (MonoBehaviour b in Live()) {
				b.Receive(message);
			}
		}
	}
}

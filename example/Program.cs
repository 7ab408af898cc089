using UnityEngine;
using System;
using System.Globalization;
using System.Linq;

// The start: loads the level named by the first argument, then reads typed commands, one a line, and after each
// prints one status line.
public static class Program
{
	private const string usage = "commands: run X Y | walk X Y | idle | jump | explode | die | put NAME [human] | gas | controls on|off | wait S";
	private static int soundsHeard;
	
	public static void Main(string[] args)
	{
		// Without an argument the level GamePlayScene2 loads, the same one most tests use.
		Scene.Load(args.Length > 0 ? args[0] : "GamePlayScene2");
		Console.WriteLine(Application.loadedLevelName + "; " + usage);
		Console.WriteLine(Status());
		string line;
		// ReadLine gives null at the end of input, which ends the program.
		while ((line = Console.ReadLine()) != null)
		{
			// RemoveEmptyEntries drops the empty words that repeated spaces would make; a blank
			// line gives no words and is reported as a wrong command.
			Console.WriteLine(Command(line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) ? Status() : "wrong command '" + line + "'; " + usage);
		}
	}
	
	private static bool Command(string[] words)
	{
		GoatController goat = GoatController.SharedController();
		float x = 0, y = 0;
		// The invariant culture makes "1.5" parse the same in every locale. x and y stay 0 when
		// parsing fails, but then one or two is false and the command is refused.
		bool one = words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x);
		bool two = words.Length == 3 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
			&& float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out y);
		switch (words.Length == 0 ? "" : words[0])
		{
		case "run": if (!two) return false; goat.Run(new Vector2(x, y)); return true;
		case "walk": if (!two) return false; goat.Walk(new Vector2(x, y)); return true;
		case "idle": if (words.Length != 1) return false; goat.BecomeIdle(); return true;
		case "jump": if (words.Length != 1) return false; goat.Jump(); return true;
		case "explode": if (words.Length != 1) return false; goat.Explode(); return true;
		// As an on-screen button's message reaches the private Die.
		case "die": if (words.Length != 1) return false; goat.gameObject.SendMessage("Die"); return true;
		case "put":
			// Only "put NAME" or "put NAME human" pass, and a third word sets the human flag.
			if (words.Length != 2 && (words.Length != 3 || words[2] != "human")) return false;
			Scene.PutObject(words[1], words.Length == 3, 3);
			return true;
		case "gas": if (words.Length != 1) return false; Scene.Put("GasStation", 3).tag = "GasStationTag"; return true;
		case "controls":
			// && binds tighter than ||, so only exactly "on" or "off" is accepted.
			if (words.Length != 2 || words[1] != "on" && words[1] != "off") return false;
			GameController.SharedController().isUsingControls = words[1] == "on";
			return true;
		case "wait": if (!one) return false; EngineLoop.Wait(x); return true;
		}
		return false;
	}
	
	// The goat's state, position, the clip playing, the score and last object, the sounds played since the last
	// line and what of the goat and its effects is shown.
	private static string Status()
	{
		GoatController goat = GoatController.SharedController();
		GameController game = GameController.SharedController();
		AudioSource audio = SoundManager.SharedController().audio;
		// Shows the first playing state, or "none" when nothing plays.
		string clip = goat.model.animation.Cast<AnimationState>().Where(s => goat.model.animation.IsPlaying(s.name)).Select(s => s.name).FirstOrDefault() ?? "none";
		// Skip lists only the clips added since the last status line, and the count then moves up
		// to the total.
		string sounds = string.Join(",", audio.played.Skip(soundsHeard).Select(c => c.name));
		soundsHeard = audio.played.Count;
		GameObject[] parts = new[] { goat.model, goat.shadow, goat.ragdoll, game.explosionEffect }.Concat(goat.effects).ToArray();
		string shown = string.Join(",", parts.Where(p => p.activeSelf).Select(p => p.name));
		// The ragdoll's place is shown only while the ragdoll is active.
		string ragdoll = goat.ragdoll.activeSelf ? " ragdoll at " + goat.ragdollBack.transform.position : "";
		return goat.State + " at " + goat.transform.position + ragdoll + " | clip " + clip + " | score " + game.score + " " + game.lastObjectName
			+ " | sounds " + (audio.isPlaying ? "(move looping) " : "") + sounds + " | shown " + shown;
	}
}

// The start: loads the scene, then takes one command a line from standard input, as the player's
// taps, tilt and keys and the phone's callbacks, and prints a status line after each.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Loads the prefs file named by the first argument, or prefs.txt when there is none. Blank
	/// lines are skipped and print nothing. Every other line prints one status line, including the
	/// quit that ends the loop.
	/// </summary>
	public static int Main(string[] args)
	{
		Scene scene = Scene.Load(args.Length > 0 ? args[0] : "prefs.txt");
		// Seeds Unity's random generator from the tick count, so each run spawns differently.
		UnityEngine.Random.seed = Environment.TickCount;
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			bool go = Execute(scene, line);
			Console.WriteLine(Status(scene));
			if (!go) return 0;
		}
		// When input ends without a quit, this still sends OnApplicationQuit and saves the prefs,
		// but prints no status line.
		Execute(scene, "quit");
		return 0;
	}

	/// <summary>Carries out one command; false once the game has quit.</summary>
	public static bool Execute(Scene scene, string line)
	{
		// The line splits into at most three words, and the third keeps the rest of the line with
		// its spaces. That lets a native callback carry an argument that contains spaces.
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string command = words[0];
		string arg = words.Length > 1 ? words[1] : null;
		float number = 0f;
		// Parses with the invariant culture so "0.5" reads the same under any locale. A case whose
		// when-guard fails, such as "wait abc" or a bare "tap", falls through to default and is
		// reported as unknown.
		bool numeric = arg != null && float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		switch (command)
		{
			case "wait" when numeric:
				Engine.Run(number);
				break;
			case "tilt" when numeric:
				// Tilt sets only the x axis; y stays 0 and z is fixed at -1.
				UnityEngine.Input.acceleration = new Vector3(number, 0f, -1f);
				break;
			case "key" when arg == "escape":
				UnityEngine.Input.PressKey(KeyCode.Escape);
				// Runs one frame so the game sees the key press before the next command.
				Engine.Frame();
				break;
			case "tap" when arg != null:
				// The optional third word picks a shop cell or coin pack. "tap buy 2" presses the
				// third cell, while a missing or non-integer word gives 0.
				int index = words.Length > 2 && int.TryParse(words[2], out int n) ? n : 0;
				if (!scene.Tap(arg, index)) Console.WriteLine("not shown: " + arg);
				Engine.Frame();
				break;
			case "native" when arg != null:
				scene.Native(arg, words.Length > 2 ? words[2] : null);
				break;
			case "scroll" when numeric:
				Vector3 content = scene.ContentRoot.localPosition;
				content.y = number;
				scene.ContentRoot.localPosition = content;
				break;
			case "background":
			case "foreground":
				// Sends true for background and false for foreground to every listener.
				Engine.SendToAll("OnApplicationPause", command == "background");
				break;
			case "quit":
				Engine.SendToAll("OnApplicationQuit", null);
				// Prefs are saved after the quit message, so anything the game stores on quit is
				// kept.
				PlayerPrefs.Save();
				return false;
			default:
				Console.WriteLine("unknown command: " + line.Trim());
				break;
		}
		return true;
	}

	/// <summary>The number a display shows, read back from its digit sprites.</summary>
	public static string Read(tk2dSprite[] digits)
	{
		// Walks the digit sprites from the last array element to the first, skips hidden ones, and
		// keeps the last character of each sprite name. For example, sprites Number_3, Number_2
		// and a hidden third give "23".
		string shown = string.Concat(digits.Reverse().Where(d => d.renderer.enabled)
			.Select(d => d.CurrentSpriteName.Substring(d.CurrentSpriteName.Length - 1)));
		return shown.Length == 0 ? "-" : shown;
	}

	public static string Status(Scene scene)
	{
		// These names follow the order of Scene.ShopRoots, index 0 to 4, so each active root maps
		// to its panel name.
		string[] shopPanels = { "categories", "body", "wing", "girl", "coins" };
		string panels = string.Join(",", new[]
		{
			scene.UIRootMainMenu.activeInHierarchy ? "menu" : null,
			scene.UIRootPlay.activeInHierarchy ? "play" : null,
			scene.PauseScreen.activeInHierarchy ? "pause" : null,
			scene.ScoreBoard.activeInHierarchy ? "scoreboard" : null,
			scene.LeaderboardRoot.activeInHierarchy ? "leaderboard" : null,
			scene.ShopTotalRoot.activeInHierarchy ? "shop" : null,
		}.Concat(scene.ShopRoots.Select((r, i) => r.activeInHierarchy ? "shop:" + shopPanels[i] : null)).Where(p => p != null));
		Vector3 player = JumpPlayer.st.transform.position;
		return string.Format(CultureInfo.InvariantCulture,
			"state={0} score={1} timer={2}.{3} coins={4} total={5} best={6} player=({7:F2},{8:F2}) panels={9}",
			SystemManager.st.systemState, Read(scene.Score.NumbersSprite), Read(scene.Timer.scriptDN_Sec.NumbersSprite),
			Read(scene.Timer.scriptDN_MilliSec.NumbersSprite), Read(scene.Coins.NumbersSprite), Read(scene.TotalCoins.NumbersSprite),
			Read(scene.Best.NumbersSprite), player.x, player.y, panels.Length == 0 ? "-" : panels);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A started game: the host's scene, loaded from a prefs file, driven by the host's commands.</summary>
public sealed class Game : IDisposable
{
	public readonly string Prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	public readonly List<string> Printed = new List<string>();
	public Scene Scene;

	public Game(params string[] prefs)
	{
		File.WriteAllLines(Prefs, prefs);
		Start();
	}

	/// <summary>Loads the scene from the prefs file and runs to the main menu.</summary>
	public void Start()
	{
		Engine.Print = Printed.Add;
		Scene = Scene.Load(Prefs);
		UnityEngine.Random.seed = 7;
		Do("wait 1");
	}

	/// <summary>Quits as the player does, then starts again with the same prefs.</summary>
	public void Restart()
	{
		Do("quit");
		Start();
	}

	public void Do(params string[] commands)
	{
		foreach (string command in commands) Program.Execute(Scene, command);
	}

	public string Status => Program.Status(Scene);
	public SystemState State => SystemManager.st.systemState;
	public IEnumerable<string> Calls(string prefix) => Printed.Where(p => p.StartsWith(prefix));
	public static string Shown(DisplayNumber number) => Program.Read(number.NumbersSprite);
	public string Saved(string key) => File.ReadAllLines(Prefs).Select(l => l.Split('\t')).Where(p => p[0] == key).Select(p => p[1]).FirstOrDefault();

	/// <summary>Starts a round and waits until it is playing.</summary>
	public void Play()
	{
		Do("tap play", "wait 1.1");
		Assert.Equal(SystemState.Play, State);
	}

	/// <summary>Waits, at most the given time, until the round has ended.</summary>
	public void WaitForEnd(float seconds = 70f)
	{
		for (float t = 0; t < seconds && State == SystemState.Play; t += 0.5f) Do("wait 0.5");
		Assert.Equal(SystemState.PlayEnd, State);
	}

	/// <summary>Places a copy of a prefab from the Pool on the player, as the spawners place theirs in its path.</summary>
	public Transform SpawnOnPlayer(Transform prefab)
	{
		Transform spawned = PoolManager.Pools["Pool"].Spawn(prefab, JumpPlayer.st.transform.position, Quaternion.identity);
		spawned.parent = SystemManager.st.transScrollObject;
		return spawned;
	}

	/// <summary>Keeps the character flying and its timer full for that long.</summary>
	public void Hover(float seconds)
	{
		for (float t = 0; t < seconds; t += 0.25f)
		{
			JumpPlayer.st.playerState = PlayerState.JumpUp;
			JumpPlayer.st.vecMove.y = 1.5f;
			JumpPlayer.st.timerPlay = 60f;
			Do("wait 0.25");
		}
		Assert.Equal(SystemState.Play, State);
	}

	/// <summary>The scene's active scripts of that type.</summary>
	public static T[] Find<T>() where T : UnityEngine.Object => (T[])UnityEngine.Object.FindSceneObjectsOfType(typeof(T));

	public static T Field<T>(object target, string name) =>
		(T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

	public void Dispose()
	{
		Assert.Empty(Engine.Errors);
		File.Delete(Prefs);
	}
}

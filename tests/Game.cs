using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, with its own save folder and a fixed Random seed.
/// </summary>
public static class Game
{
	/// <summary>A fresh engine: nothing loaded, an empty save folder, seed 1; then the scene.</summary>
	public static void Start(int scene, int seed = 1)
	{
		Host.Reset();
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		UnityEngine.Random.InitState(seed);
		Scenes.Register();
		Host.LoadScene(scene);
		Host.Frame();
	}

	/// <summary>A click on the object at path (its Button or EventTrigger), then frames for the given seconds.</summary>
	public static void Click(string path, float seconds = 0.5f)
	{
		Assert.NotNull(Program.Find(path));
		Program.Click(path);
		Host.Run(seconds);
	}

	/// <summary>The player's next launch: a fresh engine on the same save folder (PlayerPrefs and save file kept).</summary>
	public static void Restart(int scene)
	{
		string folder = Application.persistentDataPath;
		Host.Reset();
		Application.persistentDataPath = folder;
		Host.LoadScene(scene);
		Host.Frame();
	}
}

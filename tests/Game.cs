/*
 * Gives each test a fresh game and reads the screen by object name. Start clears the scene, points
 * persistentDataPath at a new temporary folder, can seed player.json, then loads Preload and runs
 * one scripted second. Do runs script lines in order, Text reads a UILabel, and Shown reports
 * whether a named object exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game in an empty world, as the start does, and reads the screen.
public static class Game
{
	public static void Start (string save = null)
	{
		SceneManager.Clear ();
		// A new folder for each start keeps one test's save out of the next.
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		if (save != null)
			File.WriteAllText (Path.Combine (Application.persistentDataPath, "player.json"), save);
		Program.Register ();
		SceneManager.LoadScene ("Preload");
		// One second lets Preload load the data and reach MainUI.
		Program.Run ("wait 1");
	}

	public static void Do (params string[] lines)
	{
		foreach (string line in lines)
			Program.Run (line);
	}

	public static string Text (string name)
	{
		// The named object must exist and carry a UILabel.
		return GameObject.Find (name).GetComponent<UILabel> ().text;
	}

	public static bool Shown (string name)
	{
		return GameObject.Find (name) != null;
	}
}

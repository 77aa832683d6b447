using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts each test from the menu with no saved progress, and plays it through the host's
/// commands, as a player's taps.
/// </summary>
public class Play {
	protected StringWriter output = new StringWriter();

	public Play () {
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Program.Start();
	}

	protected void Run (params string[] lines) {
		foreach (string line in lines) {
			Program.Run(line);
		}
	}

	protected static GameObject Find (string name) {
		return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
	}

	/// <summary>
	/// What the screen shows for the first active object of that name, or null.
	/// </summary>
	protected static string Shown (string name) {
		string line = Program.Screen().Split('\n').FirstOrDefault(l => l.StartsWith(name + " ("));
		return line?.Substring(line.IndexOf(") ") + 2);
	}

	protected static float LiftY () {
		return Find("Lift").transform.position.y;
	}

	protected void StartLevel (int number) {
		Run("Menu PlayLevel", "wait 0.1", "Shop ShopNext", "wait 0.1", "Level" + number + " StartLevel", "wait 0.1");
	}

	/// <summary>
	/// Drives the lift to a floor: up or down, Stop once it is within reach, then waits until it
	/// stands on the floor.
	/// </summary>
	protected void Drive (int floor) {
		float y = floor * 7.5f;
		Run(LiftY() < y ? "Game Up" : "Game Down");
		while (Math.Abs(LiftY() - y) > 2.6f) {
			Run("wait 0.05");
		}
		Run("Game Stop");
		for (int i = 0; i < 40 && LiftY() != y; i++) {
			Run("wait 0.1");
		}
	}
}

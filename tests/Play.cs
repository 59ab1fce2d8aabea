// Plays the start as a player does: a fresh boot, then the player's commands; returns what it printed.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play
{
	// A fresh start with clean prefs; prefs set in between apply from the first scene on.
	public static void Boot(Action before = null)
	{
		PlayerPrefs.DeleteAll();
		before?.Invoke();
		Engine.rethrow = true;
		Program.Boot();
	}

	// Plays the commands again and again, at most n times, until done.
	public static void Until(Func<bool> done, int n, params string[] commands)
	{
		for (int i = 0; i < n && !done(); i++) Do(commands);
	}

	public static string Do(params string[] commands)
	{
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { foreach (string c in commands) Program.Command(c); }
		finally { Console.SetOut(old); }
		return output.ToString();
	}
}

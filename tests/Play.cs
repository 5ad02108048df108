/*
 * Gives each test a fresh GameScene, empty prefs and captured console output. The tests drive it
 * through run and until and read the scene through static helpers that find objects by name, so
 * they rely on names such as Player and Trick Name.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as play/ does: the scene of GameScene, fed typed input lines; what the stand-in writes is kept.
public class Play
{
	static readonly string prefsFile = Path.Combine(Path.GetTempPath(), "ski-tests-playerprefs.txt");
	protected StringWriter output = new StringWriter();
	protected GameScene scene;

	public Play()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", prefsFile);
		// The file is deleted here, once per test, so each test starts with empty prefs.
		File.Delete(prefsFile);
		Console.SetOut(output);
		scene = new GameScene();
	}

	protected void run(params string[] lines)
	{
		foreach (string line in lines)
		{
			scene.Run(line);
		}
	}

	protected void until(Func<bool> done)
	{
		for (int frame = 0; !done(); frame++)
		{
			// After 1000 frames the test fails, rather than looping on a condition that never
			// comes.
			Assert.True(frame < 1000, "never happened");
			run("1");
		}
	}

	protected void prefs(string lines) => File.WriteAllText(prefsFile, lines);

	protected static GameObject find(string name) => GameObject.Find(name);
	protected static T get<T>(string name) => find(name).GetComponent<T>();
	protected static Transform player => find("Player").transform;
	protected static RiderVO vo => get<RiderVO>("Player");
	protected static Rigidbody2D body => get<Rigidbody2D>("Player");
	protected static string trickName => get<UnityEngine.UI.Text>("Trick Name").text;
	protected static bool enabled<T>() where T : Behaviour => get<T>("Player").enabled;

	protected static void atStartPoint()
	{
		// The start is x within ±1, y within ±.5 and facing 180° to three decimals.
		Assert.InRange(player.position.x, -1, 1);
		Assert.InRange(player.position.y, -.5f, .5f);
		Assert.Equal(180, player.eulerAngles.z, 3);
	}
}

using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a new install, played through the start as a player would.
public abstract class GameTest {
	readonly StringWriter output = new StringWriter();

	protected GameTest() {
		// PlayerPrefs is a static dictionary shared by all tests. Clearing it makes each test a
		// new install.
		PlayerPrefs.DeleteAll();
		// Debug.Log writes to Console, so Output holds this test's log lines. Tests run one at a
		// time because Console and Host are shared.
		Console.SetOut(output);
	}

	protected string Output => output.ToString();
	protected static GameManager Game => GameManager.Instance;

	protected static void Open(RuntimePlatform platform = RuntimePlatform.Android) { Player.Open(platform); }
	protected static void Do(params string[] lines) { foreach (string line in lines) Player.Do(line); }
	/// <summary>
	/// This gives the first object of that name, shown or hidden, and throws when there is none.
	/// </summary>
	protected static GameObject Obj(string name) => Host.objects.First(g => g.name == name);
	protected static bool Shown(string name) => Obj(name).activeInHierarchy;
	protected static T Get<T>(string name) where T : Component => Obj(name).GetComponent<T>();
	protected static float Torque(string wheel) => Get<WheelCollider>(wheel).motorTorque;

	// Through the main menu and the track selection into a simple-weather level.
	protected static void StartLevel(string mode, int track = 1, RuntimePlatform platform = RuntimePlatform.Android) {
		Open(platform);
		Do("tap HideUpdateScreen", "tap RaceBtnUp", "tap " + mode, "tap SelectSimpleWeather", "tap Track" + track);
	}
}

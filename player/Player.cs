// The start: it does the part of the host (Unity) and no more. It builds each scene's objects in code, runs frames
// through the engine stand-in and passes on the player's typed taps, touches, keys and tilt, a command a line.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Player {
	// The UI buttons of scenes 0, 1 and 2/3, each named for its handler; a digit at the end is the handler's argument.
	static readonly string[] buttons = {
		"RaceBtnUp SelectFreeMode SelectCareerMode CrossBtnSelectMode CrossBtnTrackSelect SelectMode1 SelectMode2 hideModeSelect hideTrackSelect " +
		"SelectSimpleWeather SelectColdWeather SelectWeather1 SelectWeather2 RemoveAdsUp RestoreBtnUp HelpBtnUp HideHelpScreen HideUpdateScreen " +
		"YesButtonUp NoButtonUp RateUsNewBtn RateUsBtn SendEmail MoreFunBtn",
		"Track1 Track2 Track3 Track4 Track5 Track6 Track7 Track8 BackButton",
		"pauseButton resumeBtn mainMenuBtn replayBtn NextBtn AccelDown AccelUp BreakDown BreakUp DriveForward DriveBack SetCurrentCamera " +
		"Box1 Box2 Box3 showHelpScreen hideHelpScreen MissionStatmentCrossBtn" };
	/// <summary>
	/// The scene's main script; each scene builder sets it last, and Tap calls that script's button
	/// handlers by name.
	/// </summary>
	static MonoBehaviour script;

	/// <summary>
	/// Starts on the Android platform, then runs one command for each line of standard input until
	/// Host.quit is set or the input ends.
	/// </summary>
	public static void Main() {
		Open(RuntimePlatform.Android);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null) Do(line);
	}

	/// <summary>
	/// Host.builder is assigned before the first LoadLevel, so loading scene 0 has Build to make
	/// its objects; one frame is then run.
	/// </summary>
	public static void Open(RuntimePlatform platform) {
		Host.Reset();
		Application.platform = platform;
		Host.builder = Build;
		Application.LoadLevel(0);
		Host.Frame();
	}

	public static void Do(string line) {
		// Empty entries are dropped, so doubled spaces do no harm and a blank line gives "" and
		// does nothing; a missing argument throws IndexOutOfRangeException, which the catch below
		// prints.
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		try {
			switch (w.Length == 0 ? "" : w[0]) {
				case "": break;
				// The finally runs a frame even when Tap throws; touch and key run one only when
				// they succeed, and tilt, steer, move and show run none.
				case "tap": try { Tap(w[1]); } finally { Host.Frame(); } break;
				case "touch": Finger(w[1], w[2]); Host.Frame(); break;
				// Enum.Parse here is case-sensitive, so the name must match a KeyCode member
				// exactly, as in "Space".
				case "key": Input.keys.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); Host.Frame(); break;
				// Only x is set; y and z of the tilt are always zero.
				case "tilt": Input.acceleration = new Vector3(F(w[1]), 0, 0); break;
				// Only the level scene builds an object named Car.
				case "steer": GameObject.Find("Car").GetComponent<CarController>().steer = F(w[1]); break;
				case "move": Named(w[1]).transform.position = new Vector3(F(w[2]), F(w[3]), F(w[4])); break;
				case "wait": Host.Run(F(w[1])); break;
				case "show": Show(Named(w[1])); break;
				case "prefs": foreach (var p in PlayerPrefs.saved) Console.WriteLine(p.Key + " = " + p.Value); break;
				default: Console.WriteLine("unknown command: " + line); break;
			}
		} catch (Exception e) {
			// Handlers are called through reflection, which wraps their exceptions in
			// TargetInvocationException, so the inner one is the handler's own; "tap Track9"
			// prints "cannot tap Track9: ArgumentException: no button Track9 here".
			Exception cause = e.InnerException ?? e;
			Console.WriteLine("cannot " + line + ": " + cause.GetType().Name + ": " + cause.Message);
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse the same under any system locale.
	/// </summary>
	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
	/// <summary>
	/// First throws InvalidOperationException when no object has the name, and Do reports it.
	/// </summary>
	static GameObject Named(string name) => Host.objects.First(g => g.name == name);

	static void Tap(string button) {
		// Levels 2 and above share the third button list.
		if (!buttons[Math.Min(Application.loadedLevel, 2)].Split(' ').Contains(button)) throw new ArgumentException("no button " + button + " here");
		// Trailing digits become the argument: "Track3" gives handler "Track", renamed
		// SelectTrack, called with 3; "Box2" calls loadBoxes(2); "SelectMode1" calls
		// SelectMode(1). A name without digits passes null, for a method with no parameters.
		string handler = button.TrimEnd("0123456789".ToCharArray());
		object[] args = handler == button ? null : new object[] { int.Parse(button.Substring(handler.Length)) };
		handler = handler == "Track" ? "SelectTrack" : handler == "Box" ? "loadBoxes" : handler;
		// GetMethod with only a name finds public methods only.
		object routine = script.GetType().GetMethod(handler).Invoke(script, args);
		// A handler returning IEnumerator is run as a coroutine on the script; any other return
		// value is dropped.
		if (routine is IEnumerator) script.StartCoroutine((IEnumerator)routine);
	}

	// A finger on the object, where the dashboard camera sees it; Unity passes it on as the mouse too.
	static void Finger(string phase, string name) {
		// The offset from hcamera gives the screen position, so only the level scene, which builds
		// hcamera, can take a touch.
		Vector3 p = GameObject.Find(name).transform.position - GameObject.Find("hcamera").transform.position;
		// The phase is parsed ignoring case, so "began" works.
		TouchPhase touchPhase = (TouchPhase)Enum.Parse(typeof(TouchPhase), phase, true);
		// Each call replaces the touch list with this single touch.
		Input.touches = new[] { new Touch { position = new Vector2(p.x, p.y), phase = touchPhase } };
		Input.mousePosition = new Vector3(p.x, p.y, 0);
		// Began sets down and held, Moved or Stationary held only, Ended up only; Canceled counts
		// as held.
		Input.mouseDown = touchPhase == TouchPhase.Began;
		Input.mouseHeld = touchPhase != TouchPhase.Ended;
		Input.mouseUp = touchPhase == TouchPhase.Ended;
	}

	static void Show(GameObject g) {
		// Position is world space, rotation and scale are local.
		Console.WriteLine(g.name + (g.activeInHierarchy ? " active" : " inactive") + ", position " + g.transform.position + ", rotation " + g.transform.localRotation + ", scale " + g.transform.localScale);
		// Public fields of each component other than Transform are listed through reflection.
		foreach (Component c in g.components)
			if (!(c is Transform))
				Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", c.GetType().GetFields().Select(f => f.Name + " " + Text(f.GetValue(c)))));
	}

	static string Text(object v) {
		// Unity objects print by name, which keeps linked objects from printing one another.
		if (v is UnityEngine.Object) return ((UnityEngine.Object)v).name;
		// Strings are excluded because they are IEnumerable of chars; other collections print as
		// "[a b c]", each item through Text again.
		if (v is IEnumerable && !(v is string)) return "[" + string.Join(" ", ((IEnumerable)v).Cast<object>().Select(Text)) + "]";
		return v == null ? "null" : v.ToString();
	}

	/// <summary>
	/// Scene 0 is the menu, 1 the track selection, and any other number a level.
	/// </summary>
	static void Build(int scene) {
		if (scene == 0) Menu();
		else if (scene == 1) Selection();
		else Level();
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0) {
		GameObject g = new GameObject(name);
		// The parent is set before localPosition, so x, y and z are relative to the parent.
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		g.SetActive(active);
		return g;
	}

	/// <summary>
	/// A Make with a cube Collider whose sides are all size.
	/// </summary>
	static GameObject Box(string name, GameObject parent, float x, float y, float z, float size) {
		GameObject g = Make(name, parent, true, x, y, z);
		g.AddComponent<Collider>().size = new Vector3(size, size, size);
		return g;
	}

	static void Menu() {
		MainMenuScript menu = Make("MainMenuScript").AddComponent<MainMenuScript>();
		menu.ExitDialog = Make("ExitDialog");
		menu.rate_us = Make("rate_us", null, false);
		menu.TrackSelect2 = Make("TrackSelect2", null, false);
		menu.ModeSelect2 = Make("ModeSelect2", null, false);
		menu.lockImg = Make("lock");
		Make("HelpScreen");
		Make("ModeSelect", null, true, 0, -8);
		Make("TrackSelect", null, true, 0, -8);
		Make("RateUs");
		Make("NewUpdate", null, true, 0, 8);
		Make("RestoreBtn");
		// These are the product ids offered to SoomlaFoo.
		Make("SoomlaFoo").AddComponent<SoomlaFoo>().purchaseIDs = new[] { "police_remove_ads", "police_cold_track" };
		script = menu;
	}

	static void Selection() {
		SelectionScript selection = Make("SelectionScript").AddComponent<SelectionScript>();
		selection.collection = new tk2dSpriteCollectionData { name = "LevelSprites", spriteNames = new[] { "level_lock" } };
		Make("ProgressDialog");
		// x = 2i - 9 spaces the tracks 2 apart, from Track1 at -7 to Track8 at 7.
		for (int i = 1; i <= 8; i++) Make("Track" + i, null, true, 2 * i - 9);
		script = selection;
	}

	// The car comes first, so that its Start runs before the level's.
	static void Level() {
		GameObject car = Make("Car");
		CarController carController = car.AddComponent<CarController>();
		car.AddComponent<Rigidbody>();
		// Even index i gives x = -1 and odd x = 1, and i < 2 gives z = 1.5 (front), else -1.5:
		// WheelFL at (-1, 0, 1.5), WheelRR at (1, 0, -1.5).
		carController.wheels = "WheelFL WheelFR WheelRL WheelRR".Split(' ').Select((n, i) => Make(n, car, true, i % 2 == 0 ? -1 : 1, 0, i < 2 ? 1.5f : -1.5f).transform).ToArray();
		foreach (Transform wheel in carController.wheels) wheel.gameObject.AddComponent<WheelCollider>();
		carController.frdisks = "DiskFL DiskFR".Split(' ').Select(n => Make(n, car).transform).ToArray();
		carController.tyre = "TyreFL TyreFR TyreRL TyreRR".Split(' ').Select(n => Make(n, car).transform).ToArray();
		carController.lights = Make("BrakeLights", car, false);
		// With hcamera and DashBoard unrotated and unscaled, Finger sees Gas at (2, -3) and Break
		// at (-2, -3).
		GameObject hcamera = Make("hcamera", car, true, 0, 1, 0);
		hcamera.AddComponent<Camera>();
		GameObject dashBoard = Make("DashBoard", hcamera);
		Box("Gas", dashBoard, 2, -3, 0, 1);
		Box("Break", dashBoard, -2, -3, 0, 1);
		Box("Gearlevel", dashBoard, 0, -3, 0, 1).AddComponent<Animation>();
		Make("Gear_Base", dashBoard);

		Controlls controlls = Make("Controlls").AddComponent<Controlls>();
		controlls.cameraArray = new[] { Make("Camera1"), Make("Camera2") };
		controlls.rareCam = Make("RearCamera");
		// The rear camera gets a Camera too, not only the two in cameraArray.
		foreach (GameObject cam in controlls.cameraArray.Concat(new[] { controlls.rareCam })) cam.AddComponent<Camera>();
		controlls.dialogeBox2 = Make("DialogBox", null, false);
		controlls.winMenu = Make("WinMenu", controlls.dialogeBox2);
		controlls.gameoverMenu = Make("GameOverMenu", controlls.dialogeBox2);
		controlls.pauseMenu = Make("PauseMenu", controlls.dialogeBox2);
		controlls.nxtLvlBtn = Make("NextLevelBtn", controlls.winMenu);
		controlls.instructions = new[] { Make("Instruction1", null, false), Make("Instruction2", null, false) };
		// Found by name only, so these carry no components.
		foreach (string n in "HelpDialog1 TimerTxt Pin FuelGuage Box1 Box2 Box3 ResettingObject".Split(' ')) Make(n);
		Make("HelpScreen", null, true, -8.5f, 0, 6);
		Make("HelpDialog2", null, true, 0, 2.6f, 6);
		Make("Busted", null, true, 0, 8, 6);
		Make("Complete", null, true, 0, 9, 6);
		Make("Nob", null, true, 3.38f, 0.28f, 6.916002f);
		foreach (string n in "FuelSound BoxSound GameOverSound WinSound".Split(' ')) Make(n).AddComponent<AudioSource>();
		GameObject canvas = Make("Canvas");
		// Each LevelPre is a child of Canvas, while each Level object sits at the root.
		for (int i = 1; i <= 8; i++) {
			Make("LevelPre" + i, canvas);
			Make("Level" + i);
		}
		Box("CurrentLevel", null, 50, 0, 50, 6);
		// Police is placed under a new root object named Level, at (-50, 0, 50).
		Box("Police", Make("Level"), -50, 0, 50, 6);
		GameObject levelPins = Make("LevelPins");
		levelPins.AddComponent<LevelPins>();
		foreach (string n in "BankPin MallPin ParkPin PoliceStationPin".Split(' ')) Make(n, levelPins);
		script = controlls;
	}
}

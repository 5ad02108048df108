/*
 * Builds a small playable scene in code and then drives it from typed commands. The constructor
 * passes build to Engine.Load. Build makes the level (kept inactive as a prefab and stored in
 * Resources.prefabs under its name), the player with its rider state scripts and their UI, the
 * canvas, trails, the forest generator, the camera and the menu, and links them through fields.
 * Run then reads one command per line. A count with keys and touches plays that many frames with
 * the same input, "click" sends one message inside a frame's UI-event slot, and "show" prints the
 * active hierarchy.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// The scene as the Unity editor would hold it, built in code, and the typed input that plays it.
public class GameScene
{
	public GameScene()
	{
		// Engine.Load sets a loading flag while build runs, so no script gets Awake or OnEnable
		// until every object and link made below exists.
		Engine.Load(build);
	}

	/// <summary>
	/// The parent is set with worldPositionStays false, so x, y, width and height are local to the
	/// parent and get multiplied by its scale. For example, "Forest Min" is made at (10, -70) under
	/// an unscaled Forest at the origin, so it stays at (10, -70) in the world.
	/// </summary>
	static GameObject make(string name, GameObject parent = null, float x = 0, float y = 0, float width = 1, float height = 1)
	{
		GameObject o = new GameObject(name);
		o.transform.SetParent(parent?.transform, false);
		o.transform.localPosition = new Vector3(x, y);
		o.transform.localScale = new Vector3(width, height, 1);
		return o;
	}

	/// <summary>
	/// A prefab root counts as inactive in the hierarchy, and so do all its children. Roots, Find
	/// and the frame loop skip it until it is instantiated.
	/// </summary>
	static GameObject prefab(string name)
	{
		GameObject o = make(name);
		o.prefab = true;
		return o;
	}

	/// <summary>
	/// The Collider2D keeps its default 1 by 1 size, and its box is scaled by the object's scale.
	/// So the Cliff at (0, -24) with scale 10 by 8 covers x from -5 to 5 and y from -28 to -20.
	/// </summary>
	static void feature<T>(string name, GameObject parent, float x, float y, float width, float height) where T : Component, new()
	{
		GameObject o = make(name, parent, x, y, width, height);
		o.AddComponent<Collider2D>();
		o.AddComponent<T>();
	}

	void build()
	{
		GameObject level = prefab("level-coc");
		level.SetActive(false);
		Resources.prefabs[level.name] = level;
		make("CameraBoundaryMin", level, -40, -80);
		make("CameraBoundaryMax", level, 40, 10);
		GameObject startPoint = make("StartPoint", level, 0, 0, 2, 1);
		startPoint.tag = "StartPoint";
		startPoint.AddComponent<Renderer>();
		GameObject terrain = make("Terrain", level, 0, -35, 80, 90);
		terrain.AddComponent<SerializableTerrain>();
		terrain.AddComponent<TerrainFeature>();
		feature<Box>("Box", level, 0, -4, 2, 2);
		feature<Lip>("Lip", level, 0, -10, 4, .5f);
		feature<PineTree>("Pine Tree", level, 0, -16, 2, 1);
		feature<Cliff>("Cliff", level, 0, -24, 10, 8);
		feature<OutOfBounds>("Rocks", level, 6, -8, 2, 10);

		GameObject player = make("Player");
		player.transform.eulerAngles = new Vector3(0, 0, 180);
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<Collider2D>();
		player.AddComponent<RiderVO>();
		player.AddComponent<AudioSource>();
		RiderController2D controller = player.AddComponent<RiderController2D>();
		RiderGroundState2D ground = player.AddComponent<RiderGroundState2D>();
		RiderAirState2D air = player.AddComponent<RiderAirState2D>();
		RiderRailState2D rail = player.AddComponent<RiderRailState2D>();
		RiderGroundStateUISimple groundUI = player.AddComponent<RiderGroundStateUISimple>();
		RiderAirStateUISimple airUI = player.AddComponent<RiderAirStateUISimple>();
		RiderRailStateUISimple railUI = player.AddComponent<RiderRailStateUISimple>();
		TrickName trickName = player.AddComponent<TrickName>();
		player.AddComponent<ShadowController>().shadow = make("Shadow");
		// These begin disabled. When loading ends they still get Awake, but they get no OnEnable,
		// Start or Update until something sets enabled to true, and that setter then calls
		// OnEnable.
		ground.enabled = air.enabled = rail.enabled = airUI.enabled = railUI.enabled = false;
		ground.jumpSound = new AudioClip { name = "jump" };
		ground.ui = groundUI;
		air.ui = airUI;
		rail.ui = railUI;
		air.spinSpeed = rail.spinSpeed = 15;
		groundUI.playerState = ground;

		GameObject canvas = make("Canvas");
		airUI.uiCanvas = make("Air Controls", canvas);
		airUI.grabBtn = make("Grab Button", airUI.uiCanvas);
		// Hiding the parent also keeps the grab button under it out of the hierarchy.
		airUI.uiCanvas.SetActive(false);
		trickName.trickNameDisplay = make("Trick Name", canvas).AddComponent<Text>();
		trickName.trickSizeDisplay = make("Trick Size", canvas).AddComponent<Text>();
		trickName.bonusPic = make("Bonus", canvas).AddComponent<Image>();
		trickName.visibleTextColor = Color.white;
		trickName.invisibleTextColor = new Color(1, 1, 1, 0);

		controller.riderDisplayReg = make("Rider", player);
		controller.riderDisplayReg.AddComponent<Animation>();
		// Each Material starts white, so show prints this renderer as "Renderer FFFFFF FFFFFF
		// FFFFFF FFFFFF FFFFFF" until a script recolours it.
		make("Cube", controller.riderDisplayReg).AddComponent<Renderer>().materials = Enumerable.Range(0, 5).Select(i => new Material()).ToArray();
		controller.shadowPlane = make("Shadow Plane");
		controller.shadowPlane.SetActive(false);

		TrailManager trails = make("Trails").AddComponent<TrailManager>();
		trails.groundTrailPrefab = prefab("Ground Trail");
		trails.groundTrailPrefab.AddComponent<Renderer>();
		trails.airTrailPrefab = prefab("Air Trail");
		trails.airTrailPrefab.AddComponent<Renderer>();
		trails.attachTrailToThis = player;
		controller.trailManager = trails;

		GameObject forest = make("Forest");
		AlpineForestGenerator generator = forest.AddComponent<AlpineForestGenerator>();
		// This prefab has the same name as the level's feature, but Find cannot return either one,
		// because both are under inactive prefab roots.
		generator.TreePrefab = prefab("Pine Tree");
		generator.TreePrefab.AddComponent<PineTree>();
		generator.TreePrefab.AddComponent<Collider2D>();
		generator.minBoundaryMarker = make("Forest Min", forest, 10, -70).transform;
		generator.maxBoundaryMarker = make("Forest Max", forest, 35, 5).transform;

		GameObject cameraObject = make("Main Camera", null, 0, -25);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographicSize = 350;
		cameraObject.AddComponent<MirotroFollowCam>().target = player.transform;
		PinchZoom zoom = cameraObject.AddComponent<PinchZoom>();
		zoom.selectedCamera = camera;
		zoom.zoomSpeed = 10;

		GameObject menu = make("Menu");
		HelpAbout helpAbout = menu.AddComponent<HelpAbout>();
		Levels levels = menu.AddComponent<Levels>();
		BypassMenu bypassMenu = menu.AddComponent<BypassMenu>();
		helpAbout.corner = make("Corner", menu);
		helpAbout.fullScreen = make("Full Screen", menu);
		helpAbout.mainMenu = make("Main Menu", helpAbout.fullScreen);
		helpAbout.helpMenu = make("Help Menu", helpAbout.fullScreen);
		helpAbout.credits = make("Credits", helpAbout.fullScreen);
		helpAbout.levelSelect = make("Level Select", helpAbout.fullScreen);
		helpAbout.pauseables = new[] { player };
		levels.gameCamera = camera;
		levels.trailManager = trails;
		bypassMenu.helpAbout = helpAbout;
		bypassMenu.levels = levels;
		GameObject options = make("Options", helpAbout.mainMenu);
		options.AddComponent<OptionsMenu>().muteSoundEffectsToggle = options.AddComponent<Toggle>();
	}

	// One line of input: "N [KEY ...] [X,Y ...] [X,Y,DX,DY ...]", "click OBJECT METHOD [ARG]" or "show [OBJECT]".
	public void Run(string line)
	{
		// Empty entries are dropped, so repeated spaces don't matter. A blank line, or one whose
		// first word starts with "#", does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		if (words[0] == "show")
		{
			// The remaining words are joined back together, so "show Main Camera" finds a name
			// that contains a space. With no name, every root is printed.
			string name = string.Join(" ", words.Skip(1));
			foreach (GameObject o in name == "" ? Engine.roots : new[] { active(name) })
			{
				show(o, "");
			}
		}
		else if (words[0] == "click")
		{
			// For "click Menu M true" the message M gets the bool true. For "click Menu M level 2"
			// it gets the string "level 2". With no fourth word it gets null, and Engine.Call
			// replaces null with the parameter's default value if it has one.
			string arg = string.Join(" ", words.Skip(3));
			// Running this as the frame's uiEvents makes the message arrive after FixedUpdate and
			// the fixed-step coroutines, and before Update. The object is looked up inside that
			// frame.
			Engine.Frame(new string[0], new Touch[0], () => active(words[1])?.SendMessage(words[2], words.Length < 4 ? null : bool.TryParse(arg, out bool flag) ? flag : arg));
		}
		else
		{
			// For "30 return 100,200 500,300,-5,0" the key list is "return" and there are two
			// touches. Input.Set treats "return" as pressed only in frame 1, because it is already
			// held from frame 2 on.
			string[] keys = words.Skip(1).Where(w => !w.Contains(',')).ToArray();
			float[][] touches = words.Skip(1).Where(w => w.Contains(',')).Select(w => w.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray()).ToArray();
			// The loop stops early once a script calls Application.Quit.
			for (int frame = 1; frame <= int.Parse(words[0]) && !Application.hasQuit; frame++)
			{
				Engine.Frame(keys, touches.Select((t, finger) => touch(t, finger, frame)).ToArray());
			}
		}
	}

	/// <summary>
	/// Only a four-number touch moves, and it has already moved one step in frame 1. For
	/// 500,300,-5,0, frame 1 is at (495, 300) and frame 30 is at (350, 300). Any other length gives
	/// a stationary finger with zero delta.
	/// </summary>
	static Touch touch(float[] t, int finger, int frame)
	{
		bool moves = t.Length == 4;
		Vector2 delta = moves ? new Vector2(t[2], t[3]) : Vector2.zero;
		Vector2 position = new Vector2(t[0], t[1]) + delta * frame;
		return new Touch { position = position, rawPosition = position, deltaPosition = delta, deltaTime = Time.deltaTime, phase = moves ? TouchPhase.Moved : TouchPhase.Stationary, fingerId = finger };
	}

	/// <summary>
	/// Prints the message and returns null when no active object has the name; prefabs and inactive
	/// objects are never found.
	/// </summary>
	static GameObject active(string name)
	{
		GameObject o = GameObject.Find(name);
		if (!o)
		{
			Console.WriteLine("no such active object");
		}
		return o;
	}

	/// <summary>
	/// The recursion stops at an inactive object, so nothing under it is printed. The line shows
	/// the world position, the world z angle and the local x scale.
	/// </summary>
	static void show(GameObject o, string indent)
	{
		if (!o || !o.activeSelf)
		{
			return;
		}
		Transform t = o.transform;
		string[] what = o.GetComponents<Component>().Select(describe).Where(s => s != null).ToArray();
		Console.WriteLine($"{indent}{o.name} ({t.position.x:0.##}, {t.position.y:0.##}) z {t.eulerAngles.z:0.#} scale {t.localScale.x:0.##}: {string.Join(", ", what)}");
		foreach (Transform child in t)
		{
			show(child.gameObject, indent + "  ");
		}
	}

	/// <summary>
	/// Arms are tried in order, so the specific types come before the general MonoBehaviour arm.
	/// Components that match no arm give null and are left out, such as Transform, Collider2D, a
	/// disabled script or a renderer without materials. Colour channels are rounded to two hex
	/// digits, so 0.5 becomes 128, written "80".
	/// </summary>
	static string describe(Component c) => c switch
	{
		Text x => $"Text \"{x.text}\" alpha {x.color.a:0.##}",
		Image x => $"Image scale {x.transform.localScale.x:0.##} alpha {x.color.a:0.##}",
		Toggle x => $"Toggle {(x.isOn ? "on" : "off")}",
		Camera x => $"Camera size {x.orthographicSize:0.#}",
		Animation x => $"Animation {x.clip}",
		Renderer x when x.materials.Length > 0 => $"Renderer {string.Join(" ", x.materials.Select(m => $"{(int)(m.color.r * 255 + .5f):X2}{(int)(m.color.g * 255 + .5f):X2}{(int)(m.color.b * 255 + .5f):X2}"))}",
		MonoBehaviour x when x.enabled => x.GetType().Name,
		_ => null
	};
}

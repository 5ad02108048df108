// Stand-in for the Unity engine: the player's frame loop, input, time, 2D physics, prefs and the
// components that have no device here (they write a line instead of showing or sounding).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(Object obj, float time)> destroys = new List<(Object, float)>();
		static List<(MonoBehaviour owner, IEnumerator routine, bool fixedStep, int frame)> routines = new List<(MonoBehaviour, IEnumerator, bool, int)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static bool loading;
		static int frameCount;

		public static GameObject[] roots => objects.Where(o => o.transform.parent is null && !o.prefab).ToArray();

		// Builds a new scene in place of the old one; Awake and OnEnable run once it is all there.
		public static void Load(Action build)
		{
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			destroys.Clear();
			routines.Clear();
			Physics2D.contacts.Clear();
			Time.time = 0;
			Application.hasQuit = false;
			Input.Set(new string[0], new Touch[0]);
			PlayerPrefs.prefs = null;
			loading = true;
			build();
			loading = false;
			foreach (GameObject o in roots.Where(o => o.activeInHierarchy))
			{
				o.Activate();
			}
		}

		// A frame of the loop; the UI's events (a button's message) come first in its Update, as Unity's EventSystem does.
		public static void Frame(string[] keys, Touch[] touches, Action uiEvents = null)
		{
			Input.Set(keys, touches);
			frameCount++;
			Run(null);
			Run("FixedUpdate");
			Physics2D.Step();
			Resume(true);
			uiEvents?.Invoke();
			Run("Update");
			Resume(false);
			Run("LateUpdate");
			foreach ((Object obj, float time) d in destroys.Where(d => d.time <= Time.time).ToArray())
			{
				destroys.Remove(d);
				(d.obj as GameObject)?.Kill();
			}
			Time.time += Time.deltaTime;
		}

		internal static T[] Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		static void Run(string phase)
		{
			foreach (MonoBehaviour script in Live<MonoBehaviour>())
			{
				if (!script.gameObject.activeInHierarchy || !script.enabled)
				{
					continue;
				}
				if (!script.started)
				{
					script.started = true;
					Call(script, "Start");
				}
				if (phase != null)
				{
					Call(script, phase);
				}
			}
		}

		internal static void Resume((MonoBehaviour owner, IEnumerator routine) r)
		{
			try
			{
				if (r.routine.MoveNext())
				{
					routines.Add((r.owner, r.routine, r.routine.Current is WaitForFixedUpdate, frameCount));
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		static void Resume(bool fixedStep)
		{
			foreach (var r in routines.Where(r => r.fixedStep == fixedStep && (fixedStep || r.frame < frameCount)).ToArray())
			{
				routines.Remove(r);
				if (r.owner && r.owner.gameObject.activeInHierarchy)
				{
					Resume((r.owner, r.routine));
				}
			}
		}

		// The script's own method of that name, private or inherited, that takes at most one argument.
		internal static MethodInfo Method(MonoBehaviour script, string name)
		{
			Type type = script.GetType();
			if (!methods.TryGetValue((type, name), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				}
				methods[(type, name)] = method;
			}
			return method;
		}

		// As in Unity, an exception in a script is written out and the frame goes on.
		internal static object Call(MonoBehaviour script, string name, object value = null)
		{
			MethodInfo method = Method(script, name);
			if (method == null)
			{
				return null;
			}
			ParameterInfo[] parameters = method.GetParameters();
			try
			{
				return method.Invoke(script, parameters.Length == 0 ? null : new[] { value == null && parameters[0].HasDefaultValue ? parameters[0].DefaultValue : value });
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(string.Join(" ", e.InnerException.ToString().Split('\n').Take(2).Select(l => l.Trim())));
				return null;
			}
		}
	}

	public class WaitForFixedUpdate
	{
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float fixedDeltaTime => .02f;
		/// <summary>
		/// Always 0.02 here, so each frame adds 0.02 to Time.time whatever real time passes. In
		/// Unity, deltaTime is the measured time since the last frame.
		/// </summary>
		public static float deltaTime => fixedDeltaTime;
	}

	public enum KeyCode { Return, Escape, P }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position, rawPosition, deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
		public int fingerId;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), pressed = new HashSet<string>();

		public static Touch[] touches { get; private set; }
		public static int touchCount => touches.Length;
		public static bool anyKeyDown => pressed.Count > 0;

		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKey(string name) => held.Contains(name);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key.ToString().ToLower());

		internal static void Set(string[] keys, Touch[] now)
		{
			pressed = new HashSet<string>(keys.Except(held));
			held = new HashSet<string>(keys);
			touches = now;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1024 by 768 here, whereas Unity reports the real screen or window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);

		/// <summary>
		/// Draws nothing here; Unity draws the line in the Scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir, Color color)
		{
		}
	}

	public static class Application
	{
		public static bool hasQuit { get; internal set; }

		public static void Quit() => hasQuit = true;
		/// <summary>
		/// Only writes a line here; Unity saves the image to a file.
		/// </summary>
		public static void CaptureScreenshot(string filename, int superSize) => Debug.Log("screenshot " + filename + " at " + superSize + "x");
	}

	// Kept in a text file, a "key<tab>value" line each: PLAYERPREFS names it, else playerprefs.txt here.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;
		static string path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";
		static Dictionary<string, string> all => prefs ??= File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();

		public static string GetString(string key, string defaultValue = "") => all.TryGetValue(key, out string value) ? value : defaultValue;
		public static int GetInt(string key, int defaultValue = 0) => int.Parse(GetString(key, defaultValue.ToString()));
		public static float GetFloat(string key, float defaultValue = 0) => float.Parse(GetString(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static void SetFloat(string key, float value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

		static void Set(string key, string value)
		{
			all[key] = value;
			File.WriteAllLines(path, all.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Resources
	{
		public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		public static Object Load(string path) => prefabs.GetValueOrDefault(path);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float height = 2 * orthographicSize, width = height * Screen.width / Screen.height;
			// Uses only the camera's position and orthographic size, ignoring its rotation, unlike
			// Unity.
			return new Vector3((p.x - c.x) / width + .5f, (p.y - c.y) / height + .5f, p.z - c.z);
		}
	}

	// No gravity: the game applies its own.
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;

		public Vector2 position
		{
			get => transform.position;
			set => transform.position = new Vector3(value.x, value.y, transform.position.z);
		}
	}

	// A box of the given size around its object's position, scaled with it; every collider is a trigger.
	public class Collider2D : Behaviour
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>
		/// The box stays axis-aligned whatever the object's rotation, unlike Unity's box colliders,
		/// which turn with their transform.
		/// </summary>
		internal Bounds bounds => new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;

		public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
	}

	public static class Physics2D
	{
		internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		/// <summary>
		/// Ignores direction and returns the first enabled collider whose box contains origin.
		/// Unity casts along direction and reports the first collider the ray meets.
		/// </summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => new RaycastHit2D { collider = Engine.Live<Collider2D>().FirstOrDefault(c => c.enabled && c.bounds.Contains(origin)) };

		internal static void Step()
		{
			foreach (Rigidbody2D body in Engine.Live<Rigidbody2D>())
			{
				body.position += body.velocity * Time.fixedDeltaTime;
			}
			Collider2D[] colliders = Engine.Live<Collider2D>().Where(c => c.enabled).ToArray();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>(
				from a in colliders where a.GetComponent<Rigidbody2D>() != null
				from b in colliders where a.gameObject != b.gameObject && a.bounds.Overlaps(b.bounds)
				select (a, b));
			foreach ((Collider2D a, Collider2D b) in now.Except(contacts))
			{
				Trigger(a, b, "OnTriggerEnter2D");
			}
			foreach ((Collider2D a, Collider2D b) in contacts.Except(now))
			{
				Trigger(a, b, "OnTriggerExit2D");
			}
			contacts = now;
		}

		static void Trigger(Collider2D a, Collider2D b, string message)
		{
			if (a && b)
			{
				a.gameObject.SendMessage(message, b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage(message, a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Material
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] materials = new Material[0];
		public string sortingLayerName;

		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		/// <summary>
		/// Writes a line with the clip name instead of playing it, as Unity would.
		/// </summary>
		public void PlayOneShot(AudioClip sound) => Debug.Log("sound " + sound?.name);
		public void Play() => PlayOneShot(clip);
	}

	// Keeps the name of the clip now playing.
	public class Animation : Behaviour
	{
		public string clip;

		/// <summary>
		/// Switches at once and ignores fadeLength, whereas Unity blends into the clip over that
		/// many seconds.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => clip = animation;
	}

	public class GUISkin : Object
	{
	}

	public class Texture : Object
	{
	}
}

// Only for the scripts' "using" lines: they call nothing of it, but the namespace needs a type to be seen.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

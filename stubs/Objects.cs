// Stand-in for the Unity engine: objects, components, the transform hierarchy and messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }
		internal virtual bool dead => destroyed;

		public static implicit operator bool(Object o) => o is not null && !o.dead;
		public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>
		/// Casts to GameObject, so only whole objects can be copied here. Unity's Instantiate also
		/// accepts a component and copies its object.
		/// </summary>
		public static Object Instantiate(Object original) => Instantiate(original, ((GameObject)original).transform.position, ((GameObject)original).transform.rotation);

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject clone = ((GameObject)original).Clone();
			clone.name += "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			if (clone.activeInHierarchy)
			{
				clone.Activate();
			}
			return clone;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			// Engine.Frame removes only GameObjects when their time comes, so a component passed
			// here stays. Unity's Destroy also removes a single component.
			Engine.destroys.Add((obj, Time.time + t));
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool prefab; // stand-in only: kept out of the scene until instantiated

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null ? !prefab : transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			if (component is MonoBehaviour script && activeInHierarchy)
			{
				Activate(script);
			}
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => Family().SelectMany(o => o.components.OfType<T>()).ToArray();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy)
			{
				Activate();
			}
			else if (was && !activeInHierarchy)
			{
				Deactivate();
			}
		}

		/// <summary>
		/// Matches the exact name only, whereas Unity's Find also accepts a path of names joined by
		/// "/".
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Message(new[] { this }, methodName, value, options);
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => Message(Family(), methodName, value, options);

		static void Message(IEnumerable<GameObject> receivers, string methodName, object value, SendMessageOptions options)
		{
			MonoBehaviour[] scripts = receivers.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(s => Engine.Method(s, methodName) != null).ToArray();
			foreach (MonoBehaviour script in scripts)
			{
				Engine.Call(script, methodName, value);
			}
			if (scripts.Length == 0 && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		IEnumerable<GameObject> Family() => transform.children.Where(c => c.gameObject.activeInHierarchy).SelectMany(c => c.gameObject.Family()).Prepend(this);

		internal void Activate()
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToArray())
			{
				Activate(script);
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Activate();
				}
			}
		}

		static void Activate(MonoBehaviour script)
		{
			if (Engine.loading)
			{
				return;
			}
			if (!script.awoken)
			{
				script.awoken = true;
				Engine.Call(script, "Awake");
			}
			if (script.enabled)
			{
				Engine.Call(script, "OnEnable");
			}
		}

		void Deactivate()
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().Where(s => s.awoken && s.enabled).ToArray())
			{
				Engine.Call(script, "OnDisable");
			}
			foreach (Transform child in transform)
			{
				if (child.gameObject.activeSelf)
				{
					child.gameObject.Deactivate();
				}
			}
		}

		internal GameObject Clone()
		{
			GameObject clone = new GameObject(name) { tag = tag, activeSelf = activeSelf };
			clone.transform.localPosition = transform.localPosition;
			clone.transform.localEulerAngles = transform.localEulerAngles;
			clone.transform.localScale = transform.localScale;
			clone.components.AddRange(components.Skip(1).Select(c => c.Copy(clone)));
			foreach (Transform child in transform)
			{
				child.gameObject.Clone().transform.SetParent(clone.transform, false);
			}
			return clone;
		}

		internal void Kill()
		{
			if (activeInHierarchy)
			{
				Deactivate();
			}
			Bury();
			transform.parent?.children.Remove(transform);
		}

		void Bury()
		{
			destroyed = true;
			Engine.objects.Remove(this);
			foreach (Transform child in transform)
			{
				child.gameObject.Bury();
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		internal override bool dead => gameObject is null || gameObject.destroyed;

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, value, options);

		internal Component Copy(GameObject owner)
		{
			// MemberwiseClone leaves reference fields pointing at the original's objects. Unity's
			// Instantiate points references within the copied hierarchy at their copies.
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			if (copy is MonoBehaviour script)
			{
				script.awoken = script.started = false;
			}
			return copy;
		}
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get => isEnabled;
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (this is MonoBehaviour script && script.awoken && gameObject.activeInHierarchy)
				{
					Engine.Call(script, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(string methodName, object value = null) => StartCoroutine((IEnumerator)Engine.Call(this, methodName, value));
		public void StartCoroutine(IEnumerator routine) => Engine.Resume((this, routine));

		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

		public Transform parent { get => parentTransform; set => SetParent(value); }

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			// When worldPositionStays is true, this keeps the world position and angles but not
			// the scale. Unity also adjusts the local scale so the world scale stays the same.
			Vector3 keptPosition = position, keptAngles = eulerAngles;
			parentTransform?.children.Remove(this);
			parentTransform = p;
			p?.children.Add(this);
			if (worldPositionStays)
			{
				position = keptPosition;
				eulerAngles = keptAngles;
			}
		}

		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		// Rotations compose by adding Euler angles: exact for the turns about z of this top-down game.
		public Vector3 eulerAngles
		{
			get
			{
				Vector3 e = parent is null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
				return new Vector3((e.x % 360 + 360) % 360, (e.y % 360 + 360) % 360, (e.z % 360 + 360) % 360);
			}
			set => localEulerAngles = parent is null ? value : value - parent.eulerAngles;
		}

		public Quaternion rotation { get => new Quaternion { eulerAngles = eulerAngles }; set => eulerAngles = value.eulerAngles; }
		public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
		public Vector3 up => Rotate(Vector3.up, eulerAngles * Mathf.Deg2Rad);
		public Vector3 forward => Rotate(Vector3.forward, eulerAngles * Mathf.Deg2Rad);

		public Vector3 position
		{
			get => parent is null ? localPosition : parent.position + Rotate(Vector3.Scale(localPosition, parent.lossyScale), parent.eulerAngles * Mathf.Deg2Rad);
			set
			{
				if (parent is null)
				{
					localPosition = value;
					return;
				}
				Vector3 p = Rotate(value - parent.position, parent.eulerAngles * -Mathf.Deg2Rad, true), s = parent.lossyScale;
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public void Rotate(Vector3 axis, float angle) => localEulerAngles += axis * angle;
		public void RotateAround(Vector3 axis, float angle) => Rotate(axis, angle * Mathf.Rad2Deg);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);

		// Unity's order: about z, then x, then y; the inverse undoes them the other way round.
		static Vector3 Rotate(Vector3 v, Vector3 a, bool inverse = false) => inverse
			? Turn(Turn(Turn(v, a.y, 2, 0), a.x, 1, 2), a.z, 0, 1)
			: Turn(Turn(Turn(v, a.z, 0, 1), a.x, 1, 2), a.y, 2, 0);

		static Vector3 Turn(Vector3 v, float angle, int i, int j)
		{
			float[] c = { v.x, v.y, v.z };
			float ci = c[i], cj = c[j];
			c[i] = ci * Mathf.Cos(angle) - cj * Mathf.Sin(angle);
			c[j] = ci * Mathf.Sin(angle) + cj * Mathf.Cos(angle);
			return new Vector3(c[0], c[1], c[2]);
		}
	}
}

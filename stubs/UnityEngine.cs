// A plain stand-in for the Unity engine, not the engine: only the members that the game's scripts and the console
// host call. EngineHost runs its frames; rigidbodies only fall, drift and slow down, and box triggers only overlap.
using System;
using System.Collections.Generic;
using System.Reflection;
using Num = System.Numerics;

namespace UnityEngine
{
	/// <summary>What the host does in place of the Unity editor and player: frames, scene builders, the joystick.</summary>
	public static class EngineHost
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string Scene { get; private set; }
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> doomed = new List<Object>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static List<(BoxCollider, BoxCollider)> touching = new List<(BoxCollider, BoxCollider)>();
		internal static string loading;
		internal static double clock;

		internal class Invocation
		{
			public MonoBehaviour who;
			public string method;
			public double due;
			public float every;
		}

		public static void SetAxis(string axis, float value)
		{
			axes[axis] = value;
		}

		/// <summary>One frame of the given length: Awake and Start, Update, LateUpdate, the due invokes,
		/// the rigidbodies, the triggers, the destroys, then a scene load that the frame asked for.</summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			clock += Time.deltaTime;
			// Unity steps physics and sends trigger messages in its fixed update, before Update.
			// This stub runs Update, LateUpdate and invokes first, and moves bodies and checks
			// triggers after them.
			Begin();
			foreach (MonoBehaviour s in Active<MonoBehaviour>()) if (s.started) Call(s, "Update");
			foreach (MonoBehaviour s in Active<MonoBehaviour>()) if (s.started) Call(s, "LateUpdate");
			for (Invocation next; (next = invokes.Find(i => i.due <= clock)) != null; ) {
				foreach (Invocation i in invokes) if (i.due < next.due) next = i;
				if (next.every > 0) next.due += next.every; else invokes.Remove(next);
				Call(next.who, next.method);
			}
			Move();
			Touch();
			Sweep();
			if (loading != null) {
				Scene = loading;
				loading = null;
				foreach (GameObject o in objects) {
					o.destroyed = true;
					foreach (Component c in o.components) c.destroyed = true;
				}
				objects.Clear();
				invokes.Clear();
				touching.Clear();
				// Unity logs an error and stays in the current scene when asked for a scene it
				// lacks. This stub has already destroyed everything and opens an empty scene.
				if (Scenes.TryGetValue(Scene, out Action build)) build();
				else Debug.Log("Scene " + Scene + " is not part of this project: it opens empty");
				Begin();
				Sweep();
			}
		}

		static void Sweep()
		{
			foreach (Object o in doomed.ToArray()) Kill(o);
			doomed.Clear();
		}

		static void Begin()
		{
			for (bool more = true; more; ) {
				more = false;
				List<MonoBehaviour> live = Active<MonoBehaviour>();
				foreach (MonoBehaviour s in live) if (!s.awake) { s.awake = more = true; Call(s, "Awake"); }
				foreach (MonoBehaviour s in live) if (!s.started) { s.started = more = true; Call(s, "Start"); }
			}
		}

		/// <summary>The components of that type on active objects, in the order the objects were made.</summary>
		internal static List<T> Active<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject o in objects.ToArray())
				if (o.activeInHierarchy)
					foreach (Component c in o.components) if (c is T t) found.Add(t);
			return found;
		}

		/// <summary>Calls a script's method by name, public or not, with the argument where it takes one.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			if (!methods.TryGetValue((c.GetType(), name), out MethodInfo m))
				methods[(c.GetType(), name)] = m = c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m == null) return false;
			try {
				m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
			}
			return true;
		}

		static void Move()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody b in Active<Rigidbody>()) {
				if (b.useGravity) b.velocity.y -= 9.81f * dt;
				b.velocity = (b.velocity + b.force * dt) * Math.Max(0f, 1f - b.drag * dt);
				b.force = new Vector3(0, 0, 0);
				b.transform.position = b.transform.position + b.velocity * dt;
			}
		}

		static void Touch()
		{
			List<BoxCollider> boxes = Active<BoxCollider>();
			List<(BoxCollider, BoxCollider)> now = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++) {
					BoxCollider a = boxes[i], b = boxes[j];
					if ((a.isTrigger || b.isTrigger) && (a.GetComponent<Rigidbody>() != null || b.GetComponent<Rigidbody>() != null) && a.Overlaps(b))
						now.Add((a, b));
				}
			foreach ((BoxCollider, BoxCollider) pair in now) {
				if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter");
				Tell(pair, "OnTriggerStay");
			}
			foreach ((BoxCollider, BoxCollider) pair in touching) if (!now.Contains(pair)) Tell(pair, "OnTriggerExit");
			touching = now;
		}

		static void Tell((BoxCollider a, BoxCollider b) pair, string message)
		{
			foreach (Component c in pair.a.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, pair.b);
			foreach (Component c in pair.b.gameObject.components.ToArray()) if (c is MonoBehaviour) Call(c, message, pair.a);
		}

		static void Kill(Object o)
		{
			if (o.destroyed) return;
			o.destroyed = true;
			if (o is GameObject g) {
				foreach (Transform child in g.transform.children.ToArray()) Kill(child.gameObject);
				g.transform.parent = null;
				foreach (Component c in g.components.ToArray()) Kill(c);
				objects.Remove(g);
			} else if (o is Component c) {
				c.gameObject.components.Remove(c);
				invokes.RemoveAll(i => (object)i.who == c);
			}
		}
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }

		public static implicit operator bool(Object o) => o is not null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (object)a == b || !a && !b;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object o)
		{
			if (o is not null) EngineHost.doomed.Add(o);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			// Unity copies a component's whole object and returns the copied component. Here a
			// component argument throws an invalid cast, because only GameObjects are accepted.
			GameObject g = Copy((GameObject)(Object)original, null);
			g.name = original.name + "(Clone)";
			return (T)(Object)g;
		}

		static GameObject Copy(GameObject o, Transform parent)
		{
			GameObject g = new GameObject(o.name) { tag = o.tag };
			g.SetActive(o.activeSelf);
			Transform from = o.transform, to = g.transform;
			to.parent = parent;
			to.localPosition = parent ? from.localPosition : from.position;
			to.localRotation = parent ? from.localRotation : from.rotation;
			to.localScale = from.localScale;
			foreach (Component c in o.components) {
				if (c is Transform) continue;
				Component copy = c.Clone();
				copy.gameObject = g;
				if (copy is MonoBehaviour s) s.awake = s.started = false;
				g.components.Add(copy);
			}
			foreach (Transform child in from.children) Copy(child.gameObject, to);
			return g;
		}

		public static Object FindObjectOfType(Type type) => EngineHost.Active<Component>().Find(type.IsInstanceOfType);

		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineHost.objects.Add(this);
		}

		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			// Unity calls OnEnable and OnDisable when activity changes; this stub calls neither.
			active = value;
		}

		public bool CompareTag(string tag) => this.tag == tag;

		public T GetComponent<T>() where T : Component => components.Find(c => c is T) as T;

		public T AddComponent<T>() where T : Component, new()
		{
			// Unity calls Awake inside AddComponent on an active object. Here Awake and Start wait
			// for the next Begin of a frame or a scene load.
			T c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		/// <summary>Calls the method of that name on every script of this object; with none, logs an error.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour) received |= EngineHost.Call(c, methodName, value);
			if (!received) Debug.Log("Error: SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// An undefined tag gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => EngineHost.objects.Find(o => o.tag == tag && o.activeInHierarchy);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		public bool CompareTag(string tag) => gameObject.CompareTag(tag);

		internal virtual Component Clone() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool awake, started;

		public void Invoke(string methodName, float time)
		{
			InvokeRepeating(methodName, time, 0f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.invokes.Add(new EngineHost.Invocation { who = this, method = methodName, due = EngineHost.clock + time, every = repeatRate });
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.invokes.RemoveAll(i => (object)i.who == this && i.method == methodName);
		}

		public bool IsInvoking(string methodName) => EngineHost.invokes.Exists(i => (object)i.who == this && i.method == methodName);
	}

	public class Transform : Component
	{
		Transform up;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		internal Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent
		{
			get => up;
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				up?.children.Remove(this);
				up = value;
				up?.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position
		{
			// Unlike Unity, the parent's scale is left out of the world position and rotation;
			// only its position and rotation count.
			get => up is null ? localPosition : up.position + up.rotation * localPosition;
			set => localPosition = up is null ? value : up.rotation.Inverse() * (value - up.position);
		}

		public Quaternion rotation
		{
			get => up is null ? localRotation : up.rotation * localRotation;
			set => localRotation = up is null ? value : up.rotation.Inverse() * value;
		}

		public Vector3 localEulerAngles
		{
			get => localRotation.eulerAngles;
			set => localRotation = Quaternion.Euler(value.x, value.y, value.z);
		}

		public Vector3 eulerAngles => rotation.eulerAngles;
		public Vector3 right => rotation * new Vector3(1, 0, 0);
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];

		public void Rotate(Vector3 eulers)
		{
			localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
		}

		public void LookAt(Transform target)
		{
			rotation = Quaternion.LookRotation(target.position - position);
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y) : this(x, y, 0f) { }

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		internal Vector3(Num.Vector3 v) : this(v.X, v.Y, v.Z) { }

		internal Num.Vector3 N => new Num.Vector3(x, y, z);

		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.N + b.N);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.N - b.N);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.N * d);

		public static float Distance(Vector3 a, Vector3 b) => Num.Vector3.Distance(a.N, b.N);

		/// <summary>Turns a toward b as directions from the origin, and moves the length between the two lengths.</summary>
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t)
		{
			float la = a.N.Length(), lb = b.N.Length();
			float angle = MathF.Acos(Math.Clamp(Num.Vector3.Dot(a.N, b.N) / (la * lb), -1f, 1f));
			if (!(MathF.Sin(angle) > 1e-4f)) return new Vector3(Num.Vector3.Lerp(a.N, b.N, t));
			Num.Vector3 direction = (a.N / la * MathF.Sin((1 - t) * angle) + b.N / lb * MathF.Sin(t * angle)) / MathF.Sin(angle);
			return new Vector3(direction * (la + (lb - la) * t));
		}

		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		Quaternion(Num.Quaternion q) : this(q.X, q.Y, q.Z, q.W) { }

		Num.Quaternion N => new Num.Quaternion(x, y, z, w);

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		/// <summary>Turns z degrees about z, then x about x, then y about y.</summary>
		public static Quaternion Euler(float x, float y, float z) => new Quaternion(Turn(Num.Vector3.UnitY, y) * Turn(Num.Vector3.UnitX, x) * Turn(Num.Vector3.UnitZ, z));

		static Num.Quaternion Turn(Num.Vector3 axis, float degrees) => Num.Quaternion.CreateFromAxisAngle(axis, degrees * MathF.PI / 180f);

		/// <summary>The angles that Euler takes, each in 0 to 360.</summary>
		public Vector3 eulerAngles
		{
			get {
				Vector3 f = this * new Vector3(0, 0, 1), r = this * new Vector3(1, 0, 0), u = this * new Vector3(0, 1, 0);
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1f, 1f))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(float radians) => (radians * 180f / MathF.PI + 360f) % 360f;

		public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.N * b.N);
		public static Vector3 operator *(Quaternion q, Vector3 v) => new Vector3(Num.Vector3.Transform(v.N, q.N));

		internal Quaternion Inverse() => new Quaternion(Num.Quaternion.Inverse(N));

		/// <summary>The rotation whose z axis points along forward, with y kept up.</summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			Num.Vector3 z = Num.Vector3.Normalize(forward.N), x = Num.Vector3.Cross(Num.Vector3.UnitY, z);
			if (x.LengthSquared() < 1e-8f) return identity;
			x = Num.Vector3.Normalize(x);
			Num.Vector3 y = Num.Vector3.Cross(z, x);
			return new Quaternion(Num.Quaternion.CreateFromRotationMatrix(new Num.Matrix4x4(x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool useGravity = true;
		public float drag;
		internal Vector3 force;

		/// <summary>A mass of 1: the next physics step adds force times its time to the velocity.</summary>
		public void AddForce(Vector3 force)
		{
			this.force = this.force + force;
		}
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	/// <summary>An axis-aligned box: rotation and scale are left out.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Overlaps(BoxCollider o)
		{
			Num.Vector3 gap = Num.Vector3.Abs((transform.position + center).N - (o.transform.position + o.center).N), reach = (size.N + o.size.N) / 2;
			return gap.X < reach.X && gap.Y < reach.Y && gap.Z < reach.Z;
		}
	}

	public class Animator : Component
	{
		Dictionary<string, object> values = new Dictionary<string, object>();

		public void SetBool(string name, bool value) => values[name] = value;
		public bool GetBool(string name) => values.TryGetValue(name, out object v) && (bool)v;
		public void SetFloat(string name, float value) => values[name] = value;
		public float GetFloat(string name) => values.TryGetValue(name, out object v) ? (float)v : 0f;

		internal override Component Clone()
		{
			Animator copy = (Animator)base.Clone();
			copy.values = new Dictionary<string, object>(values);
			return copy;
		}
	}

	public class AnimationState
	{
		public float speed = 1f;
	}

	public class Animation : Component
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Unity returns null for a clip name the Animation lacks. This stub makes a new state with
		/// speed 1 for any name.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : states[name] = new AnimationState();
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class PlayerPrefs
	{
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		/// <summary>
		/// Unity keeps these values on disk across runs; here they last only while the process
		/// runs.
		/// </summary>
		public static int GetInt(string key) => ints.TryGetValue(key, out int v) ? v : 0;
		public static void SetInt(string key, int value) => ints[key] = value;
		public static void DeleteAll() => ints.Clear();
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public static class Input
	{
		/// <summary>
		/// Unity smooths keyboard axes over time. Here the value set by SetAxis is returned at
		/// once.
		/// </summary>
		public static float GetAxis(string axisName) => EngineHost.axes.TryGetValue(axisName, out float v) ? v : 0f;
	}

	public class AddComponentMenuAttribute : Attribute
	{
		public AddComponentMenuAttribute(string menuName) { }
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
	}

	public class Image : Component
	{
		public float fillAmount = 1f;
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads the scene after the frame that asks.</summary>
		public static void LoadScene(string sceneName) => EngineHost.loading = sceneName;
	}
}

// Stand-in for the Unity 4 engine (UnityEngine). It is not Unity: it keeps objects and their
// components, calls the scripts' messages by name as Unity's player does (load, Awake, OnEnable,
// Start, FixedUpdate, triggers, Update, Invoke, coroutines, LateUpdate), and holds the few engine
// services the scripts ask for. Nothing is drawn; sound only keeps time; the phone side prints.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum Space { World, Self }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { WindowsEditor, IPhonePlayer, Android }
	public enum KeyCode { None = 0, Escape = 27, X = 120, LeftShift = 304 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public static class SleepTimeout { public const int NeverSleep = -1; }

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}

	/// <summary>The player: scene objects, the load, frames and message dispatch.</summary>
	public static class Engine
	{
		public const float Step = 1f / 60f;
		/// <summary>Where printed lines (phone calls, opened pages, script errors) go.</summary>
		public static Action<string> Print = Console.WriteLine;
		/// <summary>Exceptions thrown by scripts, kept as Unity's console keeps them.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static bool Loaded { get; private set; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<BoxCollider> colliders = new List<BoxCollider>();
		static HashSet<long> contacts = new HashSet<long>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static int nextId;

		internal class Invocation { public MonoBehaviour owner; public string name; public float due; public int frame; }

		/// <summary>Forgets the scene and every engine setting, for a new start.</summary>
		public static void Reset()
		{
			objects.Clear(); behaviours.Clear(); routines.Clear(); invokes.Clear(); colliders.Clear();
			contacts.Clear(); Errors.Clear(); Loaded = false;
			Time.Reset(); Input.Reset(); Resources.registry.Clear();
			AudioListener.volume = 1f; Random.seed = 0;
			Application.platform = RuntimePlatform.Android;
			Screen.width = 720; Screen.height = 1280; Screen.dpi = 320f;
		}

		/// <summary>Loads the built scene: Awake then OnEnable for each script active in the hierarchy.</summary>
		public static void Load()
		{
			Loaded = true;
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.activeInHierarchy) continue;
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
				{
					if (!go.activeInHierarchy) break;
					Wake(mb);
				}
			}
		}

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.gameObject.activeInHierarchy && mb.enabled && !mb.onEnabled)
			{
				mb.onEnabled = true;
				Call(mb, "OnEnable", null);
			}
		}

		internal static void Sleep(MonoBehaviour mb)
		{
			if (mb.onEnabled)
			{
				mb.onEnabled = false;
				Call(mb, "OnDisable", null);
			}
			mb.StopAllCoroutines();
			invokes.RemoveAll(i => i.owner == mb);
		}

		/// <summary>Sends OnEnable/OnDisable down a subtree whose activity in the hierarchy changed.</summary>
		internal static void Activation(GameObject go, bool active)
		{
			if (!Loaded || go.isAsset) return;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (go.activeInHierarchy != active) return;
				if (active) Wake(mb); else Sleep(mb);
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activation(child.gameObject, active);
		}

		/// <summary>One frame of the fixed step, as Unity's player runs it.</summary>
		public static void Frame()
		{
			Time.Advance();
			behaviours.RemoveAll(b => b.destroyed);
			MonoBehaviour[] live = behaviours.ToArray();
			foreach (MonoBehaviour mb in live)
				if (!mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
			// As in Unity, physics steps only while time runs.
			if (Time.timeScale > 0f)
			{
				Dispatch(live, "FixedUpdate");
				Triggers();
			}
			Dispatch(live, "Update");
			foreach (Invocation inv in invokes.ToArray())
				if (inv.frame < Time.frameCount && Time.time >= inv.due && invokes.Remove(inv))
					Call(inv.owner, inv.name, null);
			foreach (Coroutine co in routines.ToArray()) co.Step();
			routines.RemoveAll(c => c.done);
			Dispatch(live, "LateUpdate");
			Input.EndFrame();
		}

		/// <summary>Runs frames for that many seconds of the fixed step.</summary>
		public static void Run(float seconds)
		{
			int n = (int)Math.Round(seconds / Step);
			for (int i = 0; i < n; i++) Frame();
		}

		static void Dispatch(MonoBehaviour[] live, string message)
		{
			foreach (MonoBehaviour mb in live)
				if (mb.started && mb.isActiveAndEnabled) Call(mb, message, null);
		}

		/// <summary>Sends a message to every script on an active object, as Unity does for the application's events.</summary>
		public static void SendToAll(string message, object arg)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (mb.isActiveAndEnabled) Call(mb, message, arg);
		}

		internal static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			methods[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a message by name; an exception is kept and printed, and the frame goes on.</summary>
		internal static void Call(object target, string name, object arg)
		{
			MethodInfo m = Find(target.GetType(), name);
			if (m == null) return;
			try
			{
				Invoke(m, target, arg);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		/// <summary>Invokes a message method, passing the argument only when it takes one.</summary>
		internal static object Invoke(MethodInfo m, object target, object arg)
		{
			return m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Print("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
		}

		static void Triggers()
		{
			BoxCollider[] live = colliders.Where(c => c.enabled && c.gameObject.activeInHierarchy).ToArray();
			var now = new HashSet<long>();
			var enter = new List<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
				{
					if (!live[i].Overlaps(live[j])) continue;
					long key = Math.Min(live[i].id, live[j].id) * 1000000000L + Math.Max(live[i].id, live[j].id);
					now.Add(key);
					if (!contacts.Contains(key)) enter.Add((live[i], live[j]));
				}
			contacts = now;
			foreach ((BoxCollider a, BoxCollider b) in enter)
			{
				a.gameObject.SendMessage("OnTriggerEnter", b, SendMessageOptions.DontRequireReceiver);
				b.gameObject.SendMessage("OnTriggerEnter", a, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Does nothing in this stub, whereas Unity marks the object to survive the loading of a
		/// new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>The scene's active objects of that type, in an array of that type.</summary>
		public static Object[] FindSceneObjectsOfType(Type type)
		{
			IEnumerable<Object> found = Engine.objects.Where(g => g.activeInHierarchy)
				.SelectMany(g => new Object[] { g }.Concat(g.components)).Where(type.IsInstanceOfType);
			Object[] list = found.ToArray();
			Array result = Array.CreateInstance(type, list.Length);
			Array.Copy(list, result, list.Length);
			return (Object[])result;
		}

		/// <summary>Copies a prefab's hierarchy into the scene, inactive like the prefab.</summary>
		public static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			CopyTree(source, null, map);
			foreach (KeyValuePair<object, object> pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			return map[original] as Object;
		}

		static void CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(source.name, source.activeSelf) { tag = source.tag };
			map[source] = go;
			map[source.transform] = go.transform;
			if (parent != null) go.transform.SetParentLocal(parent);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localEulerAngles = source.transform.localEulerAngles;
			foreach (Component c in source.components)
				if (!(c is Transform)) map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					object value = f.GetValue(from);
					if (value is Array array && !(value is string))
					{
						Array copied = (Array)array.Clone();
						for (int i = 0; i < copied.Length; i++)
						{
							object item = copied.GetValue(i);
							if (item != null && map.TryGetValue(item, out object mapped)) copied.SetValue(mapped, i);
						}
						value = copied;
					}
					else if (value != null && !(value is ValueType) && map.TryGetValue(value, out object mapped))
						value = mapped;
					f.SetValue(to, value);
				}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset;
		bool activeField = true;
		public string tag = "Untagged";
		public Transform transform { get; }

		/// <summary>A scene object; the host builds the scene with these before the load.</summary>
		public GameObject(string name, bool active)
		{
			this.name = name;
			activeField = active;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		/// <summary>Makes this object a prefab or asset: inactive and outside the scene.</summary>
		public GameObject MakeAsset()
		{
			foreach (Transform t in transform.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.isAsset = true;
				Engine.objects.Remove(t.gameObject);
				foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>()) Engine.behaviours.Remove(mb);
				foreach (BoxCollider c in t.gameObject.components.OfType<BoxCollider>()) Engine.colliders.Remove(c);
			}
			activeField = false;
			return this;
		}

		public bool activeSelf => activeField;
		public bool activeInHierarchy => activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		[Obsolete("Use SetActive")]
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (activeField == value) return;
			bool was = activeInHierarchy;
			activeField = value;
			if (was != activeInHierarchy) Engine.Activation(this, !was);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			c.id = ++Engine.nextId;
			components.Add(c);
			if (isAsset) return c;
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (c is BoxCollider box) Engine.colliders.Add(box);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent need in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(need.m_Type0) == null) AddComponent(need.m_Type0);
			Component c = Attach((Component)Activator.CreateInstance(type));
			if (Engine.Loaded && c is MonoBehaviour mb && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		internal void Remove(Component c)
		{
			components.Remove(c);
			if (c is MonoBehaviour mb) { Engine.Sleep(mb); mb.destroyed = true; }
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		/// <summary>
		/// The options argument is ignored: a message with no receiver passes silently even with
		/// RequireReceiver, where Unity logs an error.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(mb, methodName, value);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			SendMessage(methodName, null, options);
			foreach (Transform child in transform.children.ToArray()) child.gameObject.BroadcastMessage(methodName, options);
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		internal int id;
		public GameObject gameObject { get; internal set; }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform => gameObject.transform;
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Collider collider => gameObject.GetComponent<Collider>();
		public Renderer renderer => gameObject.GetComponent<Renderer>();
		public AudioSource audio => gameObject.GetComponent<AudioSource>();
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			var found = new List<T>();
			Collect(transform, found, includeInactive);
			return found.ToArray();
		}

		static void Collect<T>(Transform t, List<T> found, bool includeInactive) where T : class
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			found.AddRange(t.gameObject.components.OfType<T>());
			foreach (Transform child in t.children) Collect(child, found, includeInactive);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal IEnumerator routine;
		internal bool done;
		int frame;
		float resumeAt;
		Coroutine waitFor;

		/// <summary>Resumes the routine once a frame, when what it waits for has come.</summary>
		internal void Step()
		{
			if (done || frame >= Time.frameCount || Time.time < resumeAt) return;
			if (waitFor != null && !waitFor.done) return;
			Advance();
		}

		internal void Advance()
		{
			frame = Time.frameCount;
			waitFor = null;
			bool more;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Engine.Report(e); more = false; }
			if (!more) { done = true; return; }
			object current = routine.Current;
			resumeAt = current is WaitForSeconds w ? Time.time + w.seconds : 0f;
			waitFor = current as Coroutine;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, onEnabled, destroyed;
		public bool useGUILayout = true;

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.Find(GetType(), methodName);
			if (m == null) return null;
			return Begin((IEnumerator)Engine.Invoke(m, this, value), methodName);
		}

		Coroutine Begin(IEnumerator routine, string name)
		{
			// As in Unity, an inactive object starts no coroutine.
			if (!gameObject.activeInHierarchy) return null;
			var co = new Coroutine { owner = this, name = name, routine = routine };
			Engine.routines.Add(co);
			co.Advance();
			return co;
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine co in Engine.routines)
				if (co.owner == this && co.name == methodName) co.done = true;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in Engine.routines)
				if (co.owner == this) co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, name = methodName, due = Time.time + time, frame = Time.frameCount });
		}
	}

	public class Transform : Component
	{
		Transform parentField;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 local = Vector3.zero;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles = Vector3.zero;

		public Vector3 localPosition { get { return local; } set { local = value; } }

		/// <summary>World position: the parent's world position plus the local one (no parent rotation or scale).</summary>
		public Vector3 position
		{
			get { return parentField == null ? local : parentField.position + local; }
			set { local = parentField == null ? value : value - parentField.position; }
		}

		/// <summary>
		/// Always the identity here, whatever localEulerAngles holds, while Unity's rotation
		/// follows the object's turns.
		/// </summary>
		public Quaternion rotation => Quaternion.identity;

		/// <summary>Setting the parent keeps the world position, as Unity does.</summary>
		public Transform parent
		{
			get { return parentField; }
			set
			{
				Vector3 world = position;
				bool was = gameObject.activeInHierarchy;
				SetParentLocal(value);
				position = world;
				if (was != gameObject.activeInHierarchy) Engine.Activation(gameObject, !was);
			}
		}

		internal void SetParentLocal(Transform value)
		{
			parentField?.children.Remove(this);
			parentField = value;
			value?.children.Add(this);
		}

		public void Translate(Vector3 translation) { position += translation; }
		/// <summary>
		/// Both overloads add the vector to the world position and ignore relativeTo. In Unity,
		/// Space.Self (the default) moves along the object's own rotated axes.
		/// </summary>
		public void Translate(Vector3 translation, Space relativeTo) { position += translation; }
		public void Rotate(Vector3 axis, float angle) { localEulerAngles += axis * angle; }
		public void Rotate(Vector3 axis, float angle, Space relativeTo) { localEulerAngles += axis * angle; }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>An axis-aligned box around the object's world position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Only x and y are compared, and the transform's scale is not applied. Unity's box
		/// collider is three-dimensional and scales with the object. Example: sizes 1 and 1 with
		/// centres 0.9 apart on x overlap, since 1.8 &lt; 2; at 1.0 apart they do not.
		/// </summary>
		internal bool Overlaps(BoxCollider other)
		{
			Vector3 a = transform.position + center, b = other.transform.position + other.center;
			return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y;
		}
	}

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		[SerializeField] Material sharedMaterial;
		bool ownMaterial;

		/// <summary>Reading it gives this renderer its own copy, as Unity does.</summary>
		public Material material
		{
			get
			{
				if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
				return sharedMaterial;
			}
			set { sharedMaterial = value; ownMaterial = true; }
		}
	}

	public class TrailRenderer : Renderer { public float time; }

	public class TextMesh : Component { public string text = string.Empty; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public static Camera main => Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
			.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class ParticleSystem : Component
	{
		public float duration = 1f;
		float stopAt = float.NegativeInfinity;
		public bool isStopped => Time.time >= stopAt;
		public void Play() { stopAt = Time.time + duration; }
		public void Stop() { stopAt = float.NegativeInfinity; }
	}

	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	/// <summary>Plays nothing; it only keeps time: playing from Play until the clip's length has passed.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool mute;
		public bool loop;
		bool playing;
		float endAt;

		public bool isPlaying => playing && (loop || Time.realtimeSinceStartup < endAt);

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			endAt = Time.realtimeSinceStartup + clip.length;
		}

		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
	}

	public static class Time
	{
		public static float deltaTime, time, realtimeSinceStartup;
		public static float timeScale = 1f;
		public static int frameCount;

		internal static void Reset() { deltaTime = time = realtimeSinceStartup = 0f; timeScale = 1f; frameCount = 0; }

		internal static void Advance()
		{
			frameCount++;
			deltaTime = Engine.Step * timeScale;
			time += deltaTime;
			realtimeSinceStartup += Engine.Step;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>The host sets the tilt, touches and keys.</summary>
	public static class Input
	{
		public static Vector3 acceleration;
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return held.Contains(key) || down.Contains(key); }
		/// <summary>
		/// Always 0 in this stub, while Unity reports the current input on the named axis.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>A key pressed for the coming frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }

		/// <summary>
		/// Touches last a single frame here, so a held finger must be set again before each frame.
		/// In Unity a touch stays listed until its phase ends.
		/// </summary>
		internal static void EndFrame() { down.Clear(); touches = new Touch[0]; }
		internal static void Reset() { down.Clear(); held.Clear(); acceleration = Vector3.zero; touches = new Touch[0]; }
	}

	public static class Screen
	{
		public static int width = 720, height = 1280;
		public static float dpi = 320f;
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isLoadingLevel => false;
		public static int targetFrameRate = -1;
		public static void OpenURL(string url) { Engine.Print("open url: " + url); }
	}

	/// <summary>Kept in a text file, one "key TAB value" a line, read at start and written on Save.</summary>
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, string> values = new Dictionary<string, string>();
		static string path;

		public static void Load(string file)
		{
			path = file;
			values.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file))
			{
				int tab = line.IndexOf('\t');
				if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
			}
		}

		public static void Save()
		{
			if (path != null) File.WriteAllLines(path, values.Select(p => p.Key + "\t" + p.Value));
		}

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : defaultValue;
		}
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : string.Empty; }
		public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { values[key] = value; }
	}

	/// <summary>Returns the placeholder the host registered under a path.</summary>
	public static class Resources
	{
		internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
		public static void Add(string path, Object asset) { registry[path] = asset; }
		public static Object Load(string path) { return registry.TryGetValue(path, out Object o) ? o : null; }
		public static void UnloadUnusedAssets() { }
	}

	/// <summary>The phone side: each call is printed as "native: method(args)".</summary>
	public class AndroidJavaObject
	{
		public void Call(string methodName, params object[] args)
		{
			Engine.Print("native: " + methodName + "(" + string.Join(", ", args.Select(a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			// The field name and the Java side are ignored: a fresh object is always returned,
			// cast to T. Unity reads the named static Java field.
			return (T)(object)new AndroidJavaObject();
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public readonly string className;
		public AndroidJavaClass(string className) { this.className = className; }
	}

	/// <summary>There is no network here: a request is done at once with its error set.</summary>
	public class WWW
	{
		public readonly string error;
		public Texture2D texture => null;
		public WWW(string url) { error = "no network: " + url; }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Math.Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random(0);
		static int seedValue;
		public static int seed { get { return seedValue; } set { seedValue = value; rng = new System.Random(value); } }
		public static float value => (float)rng.NextDouble();
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
		/// <summary>The max is excluded, as in Unity.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		public static Vector2 insideUnitCircle
		{
			get
			{
				while (true)
				{
					var v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
					if (v.sqrMagnitude <= 1f) return v;
				}
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public void Set(float newX, float newY, float newZ) { x = newX; y = newY; z = newZ; }
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized { get { float m = magnitude; return m > 1e-5f ? this * (1f / m) : zero; } }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 one => new Vector3(1, 1, 1);
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 left => new Vector3(-1, 0, 0);
		public static Vector3 right => new Vector3(1, 0, 0);
		public static Vector3 forward => new Vector3(0, 0, 1);

		public static float Angle(Vector3 from, Vector3 to)
		{
			float d = from.magnitude * to.magnitude;
			return d < 1e-10f ? 0f : (float)(Math.Acos(Math.Clamp((from.x * to.x + from.y * to.y + from.z * to.z) / d, -1f, 1f)) * 180.0 / Math.PI);
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0f); }
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public void Set(float newX, float newY) { x = newX; y = newY; }
		public float sqrMagnitude => x * x + y * y;
		public Vector2 normalized { get { float m = (float)Math.Sqrt(sqrMagnitude); return m > 1e-5f ? this * (1f / m) : zero; } }
		public static Vector2 zero => new Vector2(0, 0);
		public static Vector2 one => new Vector2(1, 1);
		public static Vector2 up => new Vector2(0, 1);
		public static float Angle(Vector2 from, Vector2 to) { return Vector3.Angle(from, to); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity => new Quaternion { w = 1f };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color(1, 1, 1, 1);
		public static Color clear => new Color(0, 0, 0, 0);
		public static Color operator +(Color p, Color q) { return new Color(p.r + q.r, p.g + q.g, p.b + q.b, p.a + q.a); }
		public static Color operator -(Color p, Color q) { return new Color(p.r - q.r, p.g - q.g, p.b - q.b, p.a - q.a); }
		public static Color operator *(Color p, float d) { return new Color(p.r * d, p.g * d, p.b * d, p.a * d); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents => size * 0.5f;
	}
}

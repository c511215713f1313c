// A plain stand-in of the Unity engine (Unity 4 API), not the engine: only the types and members that
// src/, stubs/iTween.cs and the example call, behaving as ../shared/design.md says. No rendering, no
// collision response, no perspective, no layers; sound is printed. Host is the host program's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

public class Object {
	public virtual string name { get; set; }
	internal bool destroyed;
	public static implicit operator bool(Object o) => o != null && !o.destroyed;

	public static void Destroy(Object o, float t = 0) {
		if (!o) return;
		// A zero delay destroys the object at once in this stub, so it is already gone for the
		// rest of the frame; Unity waits until the end of the current frame.
		if (t <= 0) Host.Kill(o); else Host.doomed.Add((o, Time.time + t));
	}

	/// <summary>
	/// Only a GameObject is accepted in this stub, and a component throws InvalidCastException;
	/// Unity keeps the component's whole object.
	/// </summary>
	public static void DontDestroyOnLoad(Object o) => ((GameObject)o).keep = true;

	public static Object Instantiate(Object o, Vector3 position, Quaternion rotation) {
		var g = (GameObject)Instantiate(o);
		g.transform.position = position;
		g.transform.rotation = rotation;
		return g;
	}

	// Copies the object and its children: public fields are copied, references into the copy are pointed
	// at the copy's parts, everything else starts fresh.
	public static Object Instantiate(Object o) {
		// Only public fields are carried over in this stub, while Unity also copies private fields
		// marked SerializeField.
		var map = new Dictionary<Object, Object>();
		var made = new List<GameObject>();
		var copy = Copy((GameObject)o, null, map, made);
		copy.name = o.name + "(Clone)";
		// The copy is always active in this stub, while Unity gives an inactive original an
		// inactive copy.
		copy.active = true;
		foreach (var pair in map)
			if (pair.Key is Component)
				foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(pair.Value, Mapped(f.GetValue(pair.Key), map));
		Host.Born(made);
		return copy;
	}

	static GameObject Copy(GameObject o, Transform parent, Dictionary<Object, Object> map, List<GameObject> made) {
		var g = new GameObject(o.name) { tag = o.tag, active = o.active };
		g.transform.parent = parent;
		made.Add(g);
		map[o] = g;
		map[o.transform] = g.transform;
		foreach (var c in o.parts.Skip(1)) {
			var n = g.AddComponent(c.GetType());
			if (c is Behaviour b) ((Behaviour)n).on = b.on;
			map[c] = n;
		}
		foreach (var t in o.transform.children) Copy(t.gameObject, g.transform, map, made);
		return g;
	}

	static object Mapped(object v, Dictionary<Object, Object> map) {
		if (v is Object o && map.TryGetValue(o, out var m)) return m;
		if (v is not Array a) return v;
		var b = (Array)a.Clone();
		for (int i = 0; i < a.Length; i++) b.SetValue(Mapped(a.GetValue(i), map), i);
		return b;
	}
}

public class GameObject : Object {
	public string tag = "Untagged";
	internal bool active = true, keep, born;
	internal readonly List<Component> parts = new List<Component>();
	public Transform transform { get; }

	public GameObject(string name) {
		this.name = name;
		transform = (Transform)AddComponent(typeof(Transform));
		Host.objects.Add(this);
	}

	public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);
	public Rigidbody rigidbody => GetComponent<Rigidbody>();
	public Collider collider => GetComponent<Collider>();
	public Renderer renderer => GetComponent<Renderer>();
	public AudioSource audio => GetComponent<AudioSource>();
	public Animation animation => GetComponent<Animation>();

	public void SetActive(bool value) {
		if (active == value) return;
		active = value;
		if (!born) return;
		foreach (var g in Tree().Where(g => g.active))
			foreach (var c in g.parts.ToArray())
				if (value) Host.Wake(c);
				else if (c is Behaviour b && b.woke && b.on) Host.Send(c, "OnDisable");
	}

	IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

	public Component AddComponent(Type type) {
		var c = (Component)Activator.CreateInstance(type);
		c.go = this;
		parts.Add(c);
		if (born && activeInHierarchy) Host.Wake(c);
		return c;
	}

	public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
	public T GetComponent<T>() where T : Component => parts.OfType<T>().FirstOrDefault();
	public T[] GetComponents<T>() where T : Component => parts.OfType<T>().ToArray();

	/// <summary>
	/// A message that no method receives passes silently in this stub, and the options are ignored.
	/// Unity's default, RequireReceiver, logs an error.
	/// </summary>
	public void SendMessage(string message, object value = null) {
		if (activeInHierarchy)
			foreach (var c in parts.ToArray()) Host.Send(c, message, value);
	}

	public void SendMessage(string message, SendMessageOptions options) => SendMessage(message);

	public static GameObject[] FindGameObjectsWithTag(string tag) =>
		Host.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

	/// <summary>
	/// An undefined tag gives null in this stub, unlike Unity, which throws.
	/// </summary>
	public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
}

public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

public class Component : Object {
	internal GameObject go;
	public override string name { get => go.name; set => go.name = value; }
	public GameObject gameObject => go;
	public Transform transform => go.transform;
	public Rigidbody rigidbody => go.rigidbody;
	public Collider collider => go.collider;
	public Renderer renderer => go.renderer;
	public AudioSource audio => go.audio;
	public Animation animation => go.animation;
	public T GetComponent<T>() where T : Component => go.GetComponent<T>();
	public void SendMessage(string message) => go.SendMessage(message);
}

public class Behaviour : Component {
	internal bool on = true, woke, started;
	public bool enabled {
		get => on;
		set {
			if (on == value) return;
			on = value;
			if (woke && go.activeInHierarchy) Host.Send(this, value ? "OnEnable" : "OnDisable");
		}
	}
}

public class MonoBehaviour : Behaviour {
	public void Invoke(string method, float time) => Host.invokes.Add((this, method, Time.time + time));
	public void StartCoroutine(string method) => Host.Send(this, method);
	public void StartCoroutine(IEnumerator routine) => Host.Step(new Host.Routine { owner = this, it = routine });
}

public class WaitForSeconds {
	internal readonly float seconds;
	public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class WaitForSecondsRealtime : WaitForSeconds {
	public WaitForSecondsRealtime(float seconds) : base(seconds) { }
}

// Position and scale are plain: a child sits at its parent's position plus its localPosition, no parent
// rotation or scale applies, and rotation is kept as Euler angles.
public class Transform : Component {
	public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
	public Quaternion rotation;
	Transform up;
	internal readonly List<Transform> children = new List<Transform>();

	public Transform parent {
		get => up;
		set { up?.children.Remove(this); up = value; value?.children.Add(this); }
	}

	public Vector3 position {
		get => up ? up.position + localPosition : localPosition;
		set => localPosition = up ? value - up.position : value;
	}

	public Vector3 forward {
		get {
			Vector3 e = rotation.eulerAngles * (MathF.PI / 180);
			return new Vector3(MathF.Sin(e.y) * MathF.Cos(e.x), -MathF.Sin(e.x), MathF.Cos(e.y) * MathF.Cos(e.x));
		}
	}

	public void Rotate(float x, float y, float z) => rotation.eulerAngles += new Vector3(x, y, z);
	public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
}

public struct Quaternion {
	public Vector3 eulerAngles;
	public static Quaternion identity => default;
}

public struct Vector3 {
	public float x, y, z;
	public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	public static Vector3 zero => default;
	public static Vector3 forward => new Vector3(0, 0, 1);
	public float this[int i] => i == 0 ? x : i == 1 ? y : z;
	public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
	public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
	public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
	public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
}

public struct Vector2 {
	public float x, y;
	public Vector2(float x, float y) { this.x = x; this.y = y; }
	public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
}

public class Rigidbody : Component {
	public float mass = 1;
	public bool useGravity = true, isKinematic;
	public RigidbodyConstraints constraints;
	internal Vector3 velocity;
	internal bool moving;

	/// <summary>
	/// A body in this stub stays still, without gravity, until its first AddForce sets moving. In
	/// Unity, gravity acts on a non-kinematic body from the start.
	/// </summary>
	public void AddForce(Vector3 force) { velocity += force / mass * 0.02f; moving = true; }

	public void AddExplosionForce(float force, Vector3 position, float radius, float upwardsModifier) {
		Vector3 d = transform.position - position + new Vector3(0, upwardsModifier, 0);
		if (d.magnitude < radius) AddForce(d.normalized * force * (1 - d.magnitude / radius));
	}
}

public enum RigidbodyConstraints { None, FreezePosition }

public class Collider : Behaviour { }

public class Renderer : Behaviour {
	public Material material;
	internal bool seen;
}

public class Material : Object { public Texture mainTexture; }
public class Texture : Object { }
public class AudioClip : Object { }

public class AudioSource : Component {
	public AudioClip clip;
	public bool loop, playOnAwake = true;
	/// <summary>
	/// In this stub isPlaying stays true until Stop, while Unity clears it when the clip ends.
	/// playOnAwake does nothing here, because an AudioSource gets no Awake.
	/// </summary>
	public bool isPlaying { get; private set; }

	public void Play() {
		if (!clip) return;
		Console.WriteLine($"[sound] {name} plays {clip.name}");
		isPlaying = true;
	}

	public void Stop() {
		if (isPlaying) Console.WriteLine($"[sound] {name} stops {clip?.name}");
		isPlaying = false;
	}

	public void PlayOneShot(AudioClip c) => Console.WriteLine($"[sound] {name} plays {c?.name} once");
}

public class Animation : Component {
	public readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
	/// <summary>
	/// A missing name throws KeyNotFoundException in this stub; Unity's indexer returns null.
	/// </summary>
	public AnimationState this[string name] => states[name];
}

public class AnimationState { public float speed = 1; }

public class TextMesh : Component { public string text; }

// Orthographic, looking along +z; it sees a box 100 deep in front of it.
public class Camera : Component {
	public float orthographicSize = 5;

	public static Camera main =>
		Host.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

	float Width => 2 * orthographicSize * Screen.width / Screen.height;

	public Ray ScreenPointToRay(Vector3 p) => new Ray(transform.position
		+ new Vector3((p.x / Screen.width - 0.5f) * Width, (p.y / Screen.height - 0.5f) * 2 * orthographicSize, 0), Vector3.forward);

	public Vector3 WorldToScreenPoint(Vector3 p) {
		Vector3 d = p - transform.position;
		return new Vector3((d.x / Width + 0.5f) * Screen.width, (d.y / (2 * orthographicSize) + 0.5f) * Screen.height, d.z);
	}

	public bool Sees(Vector3 p) {
		Vector3 s = WorldToScreenPoint(p);
		return s.x >= 0 && s.x <= Screen.width && s.y >= 0 && s.y <= Screen.height && s.z >= 0 && s.z <= 100;
	}
}

public struct Ray {
	public Vector3 origin, direction;
	public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
}

public struct RaycastHit {
	public Vector3 point;
	public Collider collider;
}

public class Collision {
	public Collider collider;
	public ContactPoint[] contacts;
	public GameObject gameObject => collider.gameObject;
	public Transform transform => collider.transform;
}

public struct ContactPoint { public Vector3 point; }

// A collider is the box of its object's position and localScale.
public static class Physics {
	static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

	static List<Collider> Colliders() => Host.objects.Where(g => g.activeInHierarchy).Select(g => g.collider).Where(c => c && c.on).ToList();

	public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
		hit = default;
		float best = distance;
		foreach (var c in Colliders()) {
			float enter = float.NegativeInfinity, exit = best;
			for (int i = 0; i < 3; i++) {
				float o = ray.origin[i], d = ray.direction[i], half = MathF.Abs(c.transform.localScale[i]) / 2;
				float lo = c.transform.position[i] - half, hi = c.transform.position[i] + half;
				if (MathF.Abs(d) < 1e-6f) { if (o < lo || o > hi) exit = -1; continue; }
				float a = (lo - o) / d, b = (hi - o) / d;
				enter = MathF.Max(enter, MathF.Min(a, b));
				exit = MathF.Min(exit, MathF.Max(a, b));
			}
			if (enter >= 0 && enter <= exit) {
				best = enter;
				hit = new RaycastHit { point = ray.origin + ray.direction * enter, collider = c };
			}
		}
		return hit.collider;
	}

	static bool Overlap(Collider a, Collider b) {
		for (int i = 0; i < 3; i++)
			if (MathF.Abs(a.transform.position[i] - b.transform.position[i])
				>= (MathF.Abs(a.transform.localScale[i]) + MathF.Abs(b.transform.localScale[i])) / 2) return false;
		return true;
	}

	internal static void Step(float dt) {
		foreach (var g in Host.objects.ToArray()) {
			var b = g.rigidbody;
			if (!b || !b.moving || b.isKinematic || b.constraints == RigidbodyConstraints.FreezePosition || !g.activeInHierarchy) continue;
			if (b.useGravity) b.velocity.y -= 9.81f * dt;
			g.transform.position += b.velocity * dt;
		}
		var cs = Colliders();
		var now = new HashSet<(Collider, Collider)>();
		var enters = new List<(Collider, Collider)>();
		for (int i = 0; i < cs.Count; i++)
			for (int j = i + 1; j < cs.Count; j++)
				if ((cs[i].rigidbody || cs[j].rigidbody) && Overlap(cs[i], cs[j]) && now.Add((cs[i], cs[j])) && !touching.Contains((cs[i], cs[j])))
					enters.Add((cs[i], cs[j]));
		touching = now;
		foreach (var (a, b) in enters) { Enter(a, b); Enter(b, a); }
	}

	static void Enter(Collider a, Collider b) {
		if (a && b) a.gameObject.SendMessage("OnCollisionEnter", new Collision {
			collider = b, contacts = new[] { new ContactPoint { point = (a.transform.position + b.transform.position) / 2 } } });
	}
}

public static class Time {
	public static float timeScale = 1, deltaTime, unscaledDeltaTime, realtimeSinceStartup;
	internal static float time, levelStart;
	public static float timeSinceLevelLoad => time - levelStart;
}

public enum KeyCode { Mouse0, Escape, G }

// The host sets the input of the next frame; it is cleared after that frame.
public static class Input {
	public static Vector3 mousePosition;
	public static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
	public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	public static bool GetKeyUp(KeyCode key) => up.Contains(key);
}

public static class Mathf {
	public static float Clamp(float v, float min, float max) => Math.Clamp(v, min, max);
	public static int Clamp(int v, int min, int max) => Math.Clamp(v, min, max);
	public static int RoundToInt(float v) => (int)MathF.Round(v);
}

public static class Random {
	static readonly System.Random random = new System.Random();
	public static int Range(int min, int max) => max <= min ? min : random.Next(min, max);
	public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Debug {
	public static void Log(object message) => Console.WriteLine(message);
	/// <summary>
	/// This stub draws nothing, while Unity draws the line in the Scene view.
	/// </summary>
	public static void DrawLine(Vector3 start, Vector3 end) { }
}

// Kept in a file beside the program, so the values outlive a run.
public static class PlayerPrefs {
	static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
	static Dictionary<string, int> values;

	static Dictionary<string, int> All => values ??= File.Exists(file)
		? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
		: new Dictionary<string, int>();

	public static int GetInt(string key, int defaultValue = 0) => All.TryGetValue(key, out var v) ? v : defaultValue;
	public static void SetInt(string key, int value) { All[key] = value; Save(); }
	public static void DeleteAll() { All.Clear(); Save(); }
	static void Save() => File.WriteAllLines(file, All.Select(p => p.Key + "\t" + p.Value));
}

public static class Screen {
	public static int width = 640, height = 1136;
	public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
}

public static class Application {
	internal static string next;
	public static string loadedLevelName { get; internal set; }
	public static int loadedLevel => Array.IndexOf(Host.buildOrder, loadedLevelName);
	public static void LoadLevel(string name) => next = name;
	public static void LoadLevel(int index) => next = Host.buildOrder[index];

	// Nothing is rendered, so the picture is a blank PNG of the screen's size.
	public static void CaptureScreenshot(string file) {
		var pixels = new MemoryStream();
		using (var z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
			z.Write(new byte[(Screen.width * 3 + 1) * Screen.height]);
		using var png = File.Create(file);
		png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
		Chunk(png, "IHDR", Big(Screen.width).Concat(Big(Screen.height)).Concat(new byte[] { 8, 2, 0, 0, 0 }).ToArray());
		Chunk(png, "IDAT", pixels.ToArray());
		Chunk(png, "IEND", new byte[0]);
		Console.WriteLine("[screenshot] saved " + file);
	}

	static byte[] Big(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };

	static void Chunk(Stream s, string type, byte[] data) {
		byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
		uint crc = ~0u;
		foreach (byte b in body) {
			crc ^= b;
			for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
		}
		s.Write(Big(data.Length));
		s.Write(body);
		s.Write(Big((int)~crc));
	}
}

// The host program's side: the build order, the scene builder and one frame at a time.
public static class Host {
	public static string[] buildOrder;
	public static Action<string> sceneBuilder;
	public static readonly List<GameObject> objects = new List<GameObject>();
	internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
	internal static readonly List<(Object what, float at)> doomed = new List<(Object, float)>();
	static readonly List<Routine> routines = new List<Routine>();

	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator it;
		public float at;
		// A WaitForSecondsRealtime counts unscaled time; every other wait counts scaled time.
		public float clock => it.Current is WaitForSecondsRealtime ? Time.realtimeSinceStartup : Time.time;
	}

	public static void Frame(float dt) {
		Time.unscaledDeltaTime = dt;
		Time.realtimeSinceStartup += dt;
		Time.deltaTime = dt * Time.timeScale;
		Time.time += Time.deltaTime;
		Physics.Step(Time.deltaTime);
		var cam = Camera.main;
		if (Input.GetKeyDown(KeyCode.Mouse0) && cam && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit, 1000))
			hit.collider.gameObject.SendMessage("OnMouseDown");
		foreach (var b in Running()) if (!b.started && Ready(b)) { b.started = true; Send(b, "Start"); }
		foreach (var b in Running()) if (b.started && Ready(b)) Send(b, "Update");
		foreach (var i in invokes.ToArray()) if (Time.time >= i.at) { invokes.Remove(i); Send(i.owner, i.method); }
		foreach (var r in routines.ToArray()) if (r.clock >= r.at) Step(r);
		foreach (var b in Running()) if (b.started && Ready(b)) Send(b, "LateUpdate");
		foreach (var g in objects.ToArray()) {
			var r = g.renderer;
			if (!r) continue;
			bool seen = g.activeInHierarchy && r.on && cam && cam.Sees(g.transform.position);
			if (r.seen && !seen) g.SendMessage("OnBecameInvisible");
			r.seen = seen;
		}
		foreach (var d in doomed.ToArray()) if (Time.time >= d.at) { doomed.Remove(d); Kill(d.what); }
		if (Application.next != null) Load();
		Input.down.Clear();
		Input.up.Clear();
	}

	static void Load() {
		string scene = Application.next;
		Application.next = null;
		foreach (var g in objects.ToArray()) if (!g.transform.parent && !g.keep) Kill(g);
		Application.loadedLevelName = scene;
		Time.levelStart = Time.time;
		int first = objects.Count;
		sceneBuilder(scene);
		Born(objects.Skip(first).ToList());
	}

	static List<MonoBehaviour> Running() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.parts).OfType<MonoBehaviour>().ToList();
	static bool Ready(MonoBehaviour b) => b && b.on && b.woke && b.gameObject.activeInHierarchy;

	// New objects get Awake and OnEnable once all of them stand, in the order they were made.
	internal static void Born(List<GameObject> made) {
		foreach (var g in made) g.born = true;
		foreach (var g in made)
			if (g.activeInHierarchy)
				foreach (var c in g.parts.ToArray()) Wake(c);
	}

	internal static void Wake(Component c) {
		if (!(c is MonoBehaviour b) || !b) return;
		if (!b.woke) { b.woke = true; Send(b, "Awake"); }
		if (b.on) Send(b, "OnEnable");
	}

	// Calls the named method of a script at any access level, as the engine's messages do; an exception is
	// printed, and the frame goes on.
	internal static void Send(Component c, string message, object value = null) {
		if (!(c is MonoBehaviour) || !c) return;
		var m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) return;
		try {
			if (m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null) is IEnumerator e)
				((MonoBehaviour)c).StartCoroutine(e);
		} catch (Exception e) { Console.WriteLine($"{e.GetType().Name} in {c.GetType().Name}.{message}: {e.Message}"); }
	}

	internal static void Step(Routine r) {
		routines.Remove(r);
		if (!r.owner || !r.owner.gameObject.activeInHierarchy) return;
		try { if (!r.it.MoveNext()) return; }
		catch (Exception e) { Console.WriteLine($"{e.GetType().Name} in {r.owner.GetType().Name}: {e.Message}"); return; }
		r.at = r.clock + (r.it.Current is WaitForSeconds w ? w.seconds : 0);
		routines.Add(r);
	}

	internal static void Kill(Object o) {
		o.destroyed = true;
		if (o is Component c) { c.gameObject.parts.Remove(c); return; }
		var g = (GameObject)o;
		foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
		g.transform.parent = null;
		objects.Remove(g);
		foreach (var part in g.parts) part.destroyed = true;
	}
}
}

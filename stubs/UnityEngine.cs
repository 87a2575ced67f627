// Stand-in for the Unity 4 engine (UnityEngine.dll): a plain engine that runs the game's scripts, with no renderer
// and no physics simulation. It holds only the members the scripts call, and Host, the part the start (player/) uses
// to build a scene, run frames and end the run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable 660, 661
namespace UnityEngine {
	public static class Host {
		public const float step = 0.02f;
		public static List<GameObject> objects = new List<GameObject>();
		public static Action<int> builder;
		public static bool quit;
		internal static int frame;

		// One frame: Start once for each new script, then Update, then the coroutines; input lasts this frame only.
		public static void Frame() {
			frame++;
			// Every frame is a fixed 0.02 s of game time (scaled), unlike Unity, where deltaTime
			// is the measured frame time.
			Time.deltaTime = step * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			List<MonoBehaviour> scripts = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour m in scripts)
				if (m.live && !m.started) { m.started = true; Call(m, "Start", null); }
			foreach (MonoBehaviour m in scripts)
				if (m.live && m.started) Call(m, "Update", null);
			foreach (MonoBehaviour m in scripts)
				if (m.live) m.Resume();
			Input.Clear();
		}

		public static void Run(float seconds) {
			for (int i = (int)Math.Round(seconds / step); i > 0 && !quit; i--) Frame();
		}

		// A new run: every object goes, the kept ones too.
		public static void Reset() {
			foreach (GameObject g in objects.ToArray()) Object.Destroy(g);
			quit = false;
			Time.timeScale = 1;
			Input.Clear();
			Input.acceleration = Vector3.zero;
		}

		internal static void Call(MonoBehaviour m, string message, object[] args) {
			MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(m, args); }
			catch (TargetInvocationException e) { Debug.Log(m.GetType().Name + "." + message + ": " + e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
		}
	}

	public class Object {
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Destruction is immediate here, unlike Unity, which destroys at the end of the current
		/// frame.
		/// </summary>
		public static void Destroy(Object obj) {
			if (obj is GameObject g) {
				foreach (GameObject o in Host.objects.ToArray())
					if (o.IsUnder(g)) {
						Host.objects.Remove(o);
						o.destroyed = true;
						foreach (Component c in o.components) c.destroyed = true;
					}
			} else if (obj is Component c) {
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		public static void DontDestroyOnLoad(Object target) {
			((target as GameObject) ?? ((Component)target).gameObject).kept = true;
		}

		// As in Unity, a destroyed object equals null.
		public static bool operator ==(Object a, Object b) => (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
	}

	public class GameObject : Object {
		public List<Component> components = new List<Component>();
		public Transform transform;
		public bool activeSelf { get; private set; }
		internal bool kept;

		public GameObject(string name) {
			this.name = name;
			activeSelf = true;
			transform = AddComponent<Transform>();
			Host.objects.Add(this);
		}

		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
		public string path => transform.parent is null ? name : transform.parent.gameObject.path + "/" + name;
		internal bool IsUnder(GameObject root) => ReferenceEquals(this, root) || !(transform.parent is null) && transform.parent.gameObject.IsUnder(root);

		// Active objects only; a name with '/' is matched against the end of the object's path.
		public static GameObject Find(string name) =>
			Host.objects.FirstOrDefault(g => g.activeInHierarchy && (name.Contains("/") ? ("/" + g.path).EndsWith("/" + name) : g.name == name));

		public void SetActive(bool value) { activeSelf = value; }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(string className) =>
			AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).First(t => t != null));

		public Component GetComponent(Type type) => components.Find(c => type.IsInstanceOfType(c));
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

		/// <summary>
		/// A name no script has is silently skipped, unlike Unity's default SendMessage, which logs
		/// an error when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour m in components.OfType<MonoBehaviour>().ToList()) Host.Call(m, methodName, new[] { value });
		}

		public Animation animation => GetComponent<Animation>();
		public AudioSource audio => GetComponent<AudioSource>();
		public Camera camera => GetComponent<Camera>();
		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Component GetComponent(string type) => gameObject.GetComponent(type);
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Collider collider => gameObject.collider;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		class Routine { public IEnumerator body; public float wait; public int frame; }
		List<Routine> routines = new List<Routine>();
		internal bool started;
		internal bool live => !destroyed && enabled && gameObject.activeInHierarchy;

		// Runs to the first yield now; `yield return null` resumes next frame, WaitForSeconds after that much scaled time.
		public void StartCoroutine(IEnumerator routine) {
			Routine r = new Routine { body = routine };
			routines.Add(r);
			Step(r);
		}

		internal void Resume() {
			foreach (Routine r in routines.ToArray())
				if (r.frame != Host.frame && (r.wait -= Time.deltaTime) <= 0) Step(r);
		}

		void Step(Routine r) {
			r.frame = Host.frame;
			if (!r.body.MoveNext()) routines.Remove(r);
			else r.wait = r.body.Current is WaitForSeconds w ? w.seconds : 0;
		}
	}

	public class Transform : Component {
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Quaternion localRotation;

		// No rotation or scale is carried down: a child's position is its parent's plus its own.
		public Vector3 position {
			get { return parentTransform is null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform is null ? value : value - parentTransform.position; }
		}
		public Transform parent {
			get { return parentTransform; }
			set { Vector3 p = position; parentTransform = value; position = p; }
		}
		// A child by name, shown or hidden.
		public Transform Find(string name) {
			GameObject child = Host.objects.FirstOrDefault(g => g.transform.parentTransform == this && g.name == name);
			return child == null ? null : child.transform;
		}
		public void Rotate(float xAngle, float yAngle, float zAngle) {
			Vector3 e = localRotation.eulerAngles;
			localRotation = Quaternion.Euler(e.x + xAngle, e.y + yAngle, e.z + zAngle);
		}
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public static Vector3 zero;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => "(" + x + ", " + y + ", " + z + ")";
	}

	public struct Vector4 {
		public static Vector4 zero;
	}

	// Kept as its Euler angles: nothing here turns anything.
	public struct Quaternion {
		public Vector3 eulerAngles;
		public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };
		public override string ToString() => eulerAngles.ToString();
	}

	public struct Ray {
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit {
		public Collider collider;
		public float distance;
	}

	public struct Bounds {
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 min => center - size * 0.5f;
		public Vector3 max => center + size * 0.5f;
		public bool Contains(Vector3 point) {
			for (int i = 0; i < 3; i++)
				if (point[i] < min[i] || point[i] > max[i]) return false;
			return true;
		}
		public bool IntersectRay(Ray ray, out float distance) {
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				float a = (min[i] - ray.origin[i]) / ray.direction[i], b = (max[i] - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(a, b));
				far = Math.Min(far, Math.Max(a, b));
			}
			distance = near;
			return near <= far;
		}
	}

	public static class Physics {
		// The nearest active collider's box that the ray meets.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) {
			hitInfo = new RaycastHit { distance = float.MaxValue };
			foreach (GameObject g in Host.objects) {
				float d;
				if (g.activeInHierarchy && g.collider != null && g.collider.bounds.IntersectRay(ray, out d) && d < hitInfo.distance)
					hitInfo = new RaycastHit { collider = g.collider, distance = d };
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);
		/// <summary>
		/// The box is `size` at the world position, ignoring scale and rotation, unlike Unity,
		/// whose bounds follow the collider's transformed shape.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, size);
	}

	public class WheelCollider : Collider {
		public float steerAngle, brakeTorque, motorTorque, rpm;
	}

	public struct WheelHit { }

	public class Rigidbody : Component {
		public Vector3 centerOfMass;
		public float mass = 1;
	}

	public class Camera : Behaviour {
		public static Camera[] allCameras => Host.objects.Where(g => g.activeInHierarchy && g.camera != null && g.camera.enabled).Select(g => g.camera).ToArray();

		// Orthographic: one world unit a pixel, from the camera straight ahead.
		public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0), new Vector3(0, 0, 1));
	}

	public class Animation : Behaviour {
		public string playing;
		public void Play(string animation) { playing = animation; }
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool playOnAwake = true, loop, isPlaying;
		public float volume = 1, pitch = 1;
		public void Play() { isPlaying = true; }
		/// <summary>
		/// The delay is ignored and the source counts as playing at once, unlike Unity.
		/// </summary>
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class AudioListener {
		public static bool pause;
	}

	public class AudioClip : Object { }
	public class Texture2D : Object { }

	public static class Resources {
		// The art is missing: a blank placeholder of the asked type.
		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance);
			asset.name = path;
			return asset;
		}
	}

	public static class Time {
		public static float timeSinceLevelLoad, deltaTime, timeScale = 1;
	}

	public class WaitForSeconds {
		public float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Mathf {
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Debug {
		/// <summary>
		/// Writes to standard output rather than Unity's log, which is what lets the tests read the
		/// game's messages through Console.
		/// </summary>
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WWW {
		public static string EscapeURL(string s) => Uri.EscapeDataString(s).Replace("%20", "+");
	}

	public enum ScreenOrientation { Landscape }
	public static class Screen {
		public static ScreenOrientation orientation;
	}

	public enum KeyCode { Escape }
	public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform;
		public static int loadedLevel;

		// Drops the loaded scene's objects (not the kept ones) and builds scene n.
		public static void LoadLevel(int index) {
			foreach (GameObject g in Host.objects.ToArray())
				if (g.transform.parent is null && !g.kept) Object.Destroy(g);
			loadedLevel = index;
			Time.timeSinceLevelLoad = 0;
			Host.builder(index);
		}
		public static void Quit() {
			Console.WriteLine("Application.Quit");
			Host.quit = true;
		}
		public static void OpenURL(string url) { Console.WriteLine("Application.OpenURL " + url); }
	}

	// Kept in memory.
	public static class PlayerPrefs {
		public static Dictionary<string, object> saved = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0) => saved.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static void SetInt(string key, int value) { saved[key] = value; }
		public static void SetString(string key, string value) { saved[key] = value; }
		public static void DeleteAll() { saved.Clear(); }
	}

	public enum TouchPhase { Began, Moved, Ended }
	public struct Touch {
		public Vector2 position;
		public TouchPhase phase;
	}

	// What the start sets lasts one frame, but the tilt, which stays until changed.
	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition, acceleration;
		public static bool mouseHeld, mouseDown, mouseUp;
		public static List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount => touches.Length;
		public static Touch GetTouch(int index) => touches[index];
		/// <summary>
		/// Only button 0 can ever be down; Unity also reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && mouseUp;
		public static bool GetKey(KeyCode key) => keys.Contains(key);
		internal static void Clear() {
			touches = new Touch[0];
			mouseHeld = mouseDown = mouseUp = false;
			keys.Clear();
		}
	}
}

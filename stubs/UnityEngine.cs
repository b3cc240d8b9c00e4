// A plain stand-in of the Unity engine's API, not the engine: only the members that src/ calls, plus a
// small API of its own (class Engine) with which the start (host/) registers scenes, runs frames and
// feeds keys and contacts. It draws nothing and simulates no physics; positions and rotations are
// world values (a parent only groups objects for activity and FindChild).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string ownName;
		public virtual string name { get { return ownName; } set { ownName = value; } }

		// As in Unity, the object goes at the end of the frame.
		public static void Destroy(Object obj)
		{
			// Unlike Unity, which also destroys components and assets, this stub casts to
			// GameObject, so passing anything else throws InvalidCastException.
			Engine.pendingDestroy.Add((GameObject)obj);
		}
	}

	public class GameObject : Object
	{
		bool active = true;
		internal bool destroyed;
		public readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }
		public bool CompareTag(string other) { return tag == other; }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
		}

		public void StartCoroutine(string methodName)
		{
			StartCoroutine((IEnumerator)GetType().GetMethod(methodName, Engine.AnyInstance).Invoke(this, null));
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;
		public Transform parent;

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			if (d.magnitude == 0)
				return;
			double yaw = Math.Atan2(d.x, d.z) * 180 / Math.PI;
			double pitch = -Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI;
			rotation = Quaternion.AngleAxis((float)yaw, Vector3.up) * Quaternion.AngleAxis((float)pitch, new Vector3(1, 0, 0));
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var turn = Quaternion.AngleAxis(angle, axis);
			position = point + turn * (position - point);
			rotation = turn * rotation;
		}

		public Transform FindChild(string name)
		{
			return Engine.objects.Where(o => o.transform.parent == this && o.name == name).Select(o => o.transform).FirstOrDefault();
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			float distance = d.magnitude;
			return distance <= maxDistanceDelta ? target : current + d * (maxDistanceDelta / distance);
		}

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			var n = axis * (1 / axis.magnitude);
			double half = angle * Math.PI / 360;
			float s = (float)Math.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, (float)Math.Cos(half));
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}

		// Degrees in 0 to 360, Unity's order: z first, then x, then y.
		public Vector3 eulerAngles
		{
			get
			{
				double ex = Math.Asin(Math.Max(-1, Math.Min(1, 2 * (w * x - y * z))));
				double ey = Math.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y));
				double ez = Math.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z));
				Func<double, float> degrees = r => (float)((r * 180 / Math.PI + 360) % 360);
				return new Vector3(degrees(ex), degrees(ey), degrees(ez));
			}
		}
	}

	public static class Time
	{
		public static float deltaTime, timeScale = 1;
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>
	/// Unity's KeyCode has many keys; this stub has only these two, so a key command naming any
	/// other is rejected by Enum.Parse.
	/// </summary>
	public enum KeyCode { None, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
	}

	public static class Application
	{
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			Engine.quit = true;
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void LoadLevel(int index) { Engine.pendingScene = index; }
	}

	// Kept in the file that the environment variable PLAYERPREFS names, as a phone keeps them.
	public static class PlayerPrefs
	{
		static SortedDictionary<string, int> values;

		public static SortedDictionary<string, int> all
		{
			get
			{
				if (values == null)
				{
					values = new SortedDictionary<string, int>();
					if (File.Exists(path))
						foreach (var pair in File.ReadAllLines(path).Select(l => l.Split('=')))
							values[pair[0]] = int.Parse(pair[1]);
				}
				return values;
			}
		}

		static string path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt"; } }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return all.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			all[key] = value;
			// Each change is written to the file at once, whereas Unity keeps changes in memory
			// until PlayerPrefs.Save or quitting; this stub also stores only ints.
			Save();
		}

		public static void DeleteAll()
		{
			all.Clear();
			Save();
		}

		static void Save() { File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value)); }

		// A new start reads the file again.
		internal static void Forget() { values = null; }
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static int Range(int min, int max) { return source.Next(min, max); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class Collider : Component { }

	public class Collision
	{
		public readonly GameObject gameObject;
		public Collision(GameObject other) { gameObject = other; }
	}

	public enum RigidbodyConstraints { None = 0, FreezePosition = 14 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public class Animator : Behaviour
	{
		public readonly SortedDictionary<string, bool> bools = new SortedDictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; return bools.TryGetValue(name, out value) && value; }
	}

	public class Sprite : Object { }

	/// <summary>
	/// The stand-in's own API, not Unity's: the build list, the objects of the loaded scene, and the
	/// calls that load a scene, run a frame and send a message as the engine would.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public double wake;
		}

		internal const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		public static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		public static int scene = -1, pendingScene = -1;
		public static bool quit;
		internal static readonly List<GameObject> pendingDestroy = new List<GameObject>();
		static readonly List<Routine> routines = new List<Routine>();
		static double now;

		public static string sceneName { get { return scenes[scene].name; } }

		// A fresh start of the program: no scenes, no objects, time running, saved settings read anew.
		public static void Reset()
		{
			scenes.Clear();
			objects.Clear();
			routines.Clear();
			pendingDestroy.Clear();
			scene = pendingScene = -1;
			quit = false;
			Time.timeScale = 1;
			PlayerPrefs.Forget();
		}

		public static void LoadScene(int index)
		{
			objects.ForEach(o => o.destroyed = true);
			objects.Clear();
			routines.Clear();
			pendingScene = -1;
			scene = index;
			scenes[index].build();
			Awake(Live());
		}

		public static void Frame(double seconds)
		{
			Time.deltaTime = (float)(seconds * Time.timeScale);
			now += seconds * Time.timeScale;
			var live = Live();
			Awake(live);
			foreach (var b in live.Where(b => !b.started && Runs(b)))
			{
				b.started = true;
				Send(b, "Start");
			}
			foreach (var b in live.Where(b => b.started && Runs(b)))
				Send(b, "Update");
			foreach (var r in routines.Where(r => r.wake <= now + 1e-6).ToList())
				Resume(r);
			foreach (var o in pendingDestroy)
			{
				o.destroyed = true;
				objects.Remove(o);
			}
			pendingDestroy.Clear();
			keysDown.Clear();
			keysUp.Clear();
			if (pendingScene >= 0)
				LoadScene(pendingScene);
		}

		// Calls a method by name, whatever its access, when its parameters take these arguments; as
		// Unity does, an exception is logged and the game goes on. Answers whether there was one.
		public static bool Send(MonoBehaviour target, string message, params object[] args)
		{
			var method = target.GetType().GetMethod(message, AnyInstance, null, args.Select(a => a.GetType()).ToArray(), null);
			if (method == null)
				return false;
			try
			{
				method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			return true;
		}

		internal static void Resume(Routine r)
		{
			routines.Remove(r);
			if (r.owner.gameObject.destroyed || !r.body.MoveNext())
				return;
			// A yielded WaitForSeconds is honoured in scaled time; anything else, including a
			// nested coroutine or another YieldInstruction that Unity would wait on, resumes on
			// the next frame in this stub.
			var wait = r.body.Current as WaitForSeconds;
			r.wake = now + (wait == null ? 0 : wait.seconds);
			routines.Add(r);
		}

		static List<MonoBehaviour> Live()
		{
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		static bool Runs(MonoBehaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

		static void Awake(List<MonoBehaviour> live)
		{
			foreach (var b in live.Where(b => !b.awoken))
			{
				b.awoken = true;
				Send(b, "Awake");
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			// An unknown name gives index -1 here, so nothing loads and nothing is logged, while
			// Unity reports an error for a scene not in the build.
			Engine.pendingScene = Engine.scenes.FindIndex(s => s.name == sceneName);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
		public Image image { get { return GetComponent<Image>(); } }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		/// <summary>
		/// This stub accepts any name and always returns true, and GetFloat fails until a value has
		/// been set; Unity's SetFloat returns false for a name that is not an exposed parameter.
		/// </summary>
		public bool SetFloat(string name, float value)
		{
			parameters[name] = value;
			return true;
		}

		public bool GetFloat(string name, out float value) { return parameters.TryGetValue(name, out value); }
	}
}

// Stand-in for the Unity engine, not the engine: only the types and members that src/ and the
// example call, keeping the engine's rules that the scripts rely on (script messages, scaled time,
// fixed steps, coroutines, objects and hierarchy). Nothing is drawn, heard or collided; the host
// (the example and the tests, through Engine) builds scenes, runs frames and delivers input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public override string ToString() => name;

		/// <summary>A copy with its components and children, in the scene.</summary>
		public static GameObject Instantiate(GameObject original) => original.Clone(null);

		public static void Destroy(GameObject obj)
		{
			Engine.Objects.Remove(obj);
			obj.transform.parent = null;
			foreach (var child in obj.transform.children.ToArray())
				Destroy(child.gameObject);
		}
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Objects.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		/// <summary>Calls the method of that name, private ones too, on each script of this object.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (var script in GetComponents<MonoBehaviour>())
				script.Call(methodName, value);
		}

		internal GameObject Clone(Transform parent)
		{
			var copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelf = activeSelf };
			copy.transform.parent = parent;
			copy.transform.position = transform.position;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (var component in components.Skip(1))
			{
				var c = component.Copy();
				c.gameObject = copy;
				copy.components.Add(c);
			}
			foreach (var child in transform.children)
				child.gameObject.Clone(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		internal Component Copy() => (Component)MemberwiseClone();
	}

	public class Transform : Component
	{
		public Vector3 position, eulerAngles;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}
		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) => Debug.Log(message);

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Engine.time + (decimal)time));

		public void StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Engine.Coroutine { it = routine };
			if (coroutine.Step())
				Engine.coroutines.Add(coroutine);
		}

		/// <summary>As the engine calls a message: an exception goes to the log and the game goes on.</summary>
		internal void Call(string methodName, object value = null)
		{
			var method = GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			try
			{
				method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException);
			}
		}
	}

	/// <summary>The host's side: scenes by name, frames, keys. Only the example and the tests call it.</summary>
	public static class Engine
	{
		public const float Step = 0.02f;
		public static readonly List<GameObject> Objects = new List<GameObject>();
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static bool Quit;
		// Scaled time in decimal, so that waits of whole frames add up exactly.
		internal static decimal time;
		static float fixedTime;
		internal static readonly List<(MonoBehaviour script, string method, decimal at)> invokes = new List<(MonoBehaviour, string, decimal)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static string sceneToLoad;

		internal class Coroutine
		{
			public IEnumerator it;
			public decimal wakeAt;

			public bool Step()
			{
				if (!it.MoveNext())
					return false;
				wakeAt = it.Current is WaitForSeconds wait ? time + (decimal)wait.seconds : 0;
				return true;
			}
		}

		public static void Load(string scene)
		{
			Objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			Scenes[scene]();
		}

		/// <summary>Runs frames of 0.02 s for that long, or until the game quits.</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)MathF.Round(seconds / Step); i > 0 && !Quit; i--)
				Frame();
		}

		/// <summary>Presses and releases a key: GetKeyUp sees it in the next frame.</summary>
		public static void Press(KeyCode key)
		{
			Input.keyUp = key;
			Frame();
		}

		/// <summary>Back to a fresh start of the program, for the tests.</summary>
		public static void Reset()
		{
			Objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			PlayerPrefs.DeleteAll();
			Time.timeScale = 1;
			time = 0;
			fixedTime = 0;
			Input.acceleration = default;
			Quit = AudioListener.pause = StartApp.StartAppWrapper.adLoaded = false;
			AdsManager.Instance = new AdsManager();
		}

		static IEnumerable<MonoBehaviour> Scripts() =>
			Objects.ToArray().Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled && Objects.Contains(s.gameObject));

		static void Frame()
		{
			foreach (var script in Scripts().Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start");
			}
			float deltaTime = Step * Time.timeScale;
			for (fixedTime += deltaTime; fixedTime >= Step && Time.timeScale > 0; fixedTime -= Step)
			{
				Time.deltaTime = Step;
				foreach (var script in Scripts())
					script.Call("FixedUpdate");
				foreach (var body in Objects.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null))
					body.transform.position += body.velocity * Step;
			}
			Time.deltaTime = deltaTime;
			time += (decimal)deltaTime;
			foreach (var script in Scripts())
				script.Call("Update");
			foreach (var due in invokes.Where(i => i.at <= time).ToArray())
			{
				invokes.Remove(due);
				due.script.Call(due.method);
			}
			foreach (var coroutine in coroutines.Where(c => c.wakeAt <= time).ToArray())
				if (!coroutine.Step())
					coroutines.Remove(coroutine);
			foreach (var script in Scripts())
				script.Call("LateUpdate");
			Input.keyUp = null;
			if (sceneToLoad != null)
			{
				Load(sceneToLoad);
				sceneToLoad = null;
			}
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float timeScale = 1;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AsyncOperation
	{
		public bool isDone => true;
	}

	public static class Application
	{
		/// <summary>The scene built under that name replaces this one at the end of the frame.</summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.sceneToLoad = name;
			return new AsyncOperation();
		}
		public static void Quit() => Engine.Quit = true;
		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.Error.WriteLine(message);
	}

	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
		public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		/// <summary>The phone's tilt, set by the host.</summary>
		public static Vector3 acceleration;
		internal static KeyCode? keyUp;
		public static bool GetKeyUp(KeyCode key) => keyUp == key;
		public static float GetAxis(string axisName) => 0;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		// Integers: the top is excluded. Floats: the top is included.
		public static int Range(int min, int max) => random.Next(min, max);
		public static float Range(float min, float max) => min + (max - min) * random.Next(1000001) / 1000000f;
	}

	public static class Mathf
	{
		public static float Max(float a, float b) => Math.Max(a, b);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
	}

	public record struct Vector3(float x, float y, float z)
	{
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a + b * -1).magnitude;
		public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : default;
		public override string ToString() => $"({x:F1}, {y:F1}, {z:F1})";
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color red => new Color(1, 0, 0, 1);
		public static Color white => new Color(1, 1, 1, 1);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize, aspect;

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main => Engine.Objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
			.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
	}

	/// <summary>After each fixed step its object moves by velocity x 0.02.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
	}

	public class Animator : Behaviour
	{
		/// <summary>The triggers and bools set, for the host to show.</summary>
		public readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public void SetTrigger(string name) => values[name] = "set";
		public void SetBool(string name, bool value) => values[name] = value;
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() => isPlaying = true;
		public void Pause() => isPlaying = false;
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AudioClip : Object { }
	public class MeshRenderer : Behaviour { }
	public class Canvas : Behaviour { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Color color;
	}

	public class Slider : Behaviour
	{
		public float value;
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

// Only named in a using of the scripts.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement { }
}

// Stand-in for the game engine's core API (UnityEngine): math, time, input, log, application, resources, animation, sprites and 2D triggers.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			t = Mathf.Clamp(t, 0f, 1f);
			return a + (b - a) * t;
		}
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Rect
	{
		public Rect(float x, float y, float width, float height) { }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		public static float Clamp(float value, float min, float max) { return Math.Min(Math.Max(value, min), max); }
		public static int Clamp(int value, int min, int max) { return Math.Min(Math.Max(value, min), max); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0f, 1f); }
	}

	public static class Random
	{
		internal static System.Random generator = new System.Random(0);

		/// <summary>The maximum is excluded.</summary>
		public static int Range(int min, int max) { return generator.Next(min, max); }

		/// <summary>The maximum is included.</summary>
		public static float Range(float min, float max) { return min + (float)generator.NextDouble() * (max - min); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do { v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); } while (v.x * v.x + v.y * v.y + v.z * v.z > 1f);
				return v;
			}
		}
	}

	public static class Time
	{
		/// <summary>Scaled seconds of this frame and since the start.</summary>
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public enum KeyCode { Space, Escape }

	public static class Input
	{
		public static bool GetKeyDown(KeyCode key) { return EngineHost.key == key; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && EngineHost.mouse; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Application
	{
		internal static string dataPath;

		public static bool isEditor { get { return false; } }

		/// <summary>The data folder: the host's, else data/ beside the game's binaries.</summary>
		public static string persistentDataPath
		{
			get { return Directory.CreateDirectory(dataPath ?? Path.Combine(AppContext.BaseDirectory, "data")).FullName; }
		}

		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }

		public static void Quit()
		{
			Debug.Log("Application.Quit");
			EngineHost.quit = true;
		}

		public static AsyncOperation LoadLevelAsync(string name) { return EngineHost.RequestScene(name); }
	}

	public class AsyncOperation
	{
		public float progress { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>The file under Resources/ beside the game's binaries, else null.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName, int order) { }
	}

	public class RuntimeAnimatorController : Object { }

	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName(string name) { return state == name; }

		public float length { get { return 0f; } }
	}

	/// <summary>Keeps the state last played ("Idle" at first), the triggers and the bools.</summary>
	public class Animator : Behaviour
	{
		string state = "Idle";
		HashSet<string> triggers = new HashSet<string>();
		Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void Play(string stateName) { state = stateName; }
		public void SetTrigger(string name) { triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool value) { bools[name] = value; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { state = state }; }

		internal override void Cloned()
		{
			base.Cloned();
			triggers = new HashSet<string>(triggers);
			bools = new Dictionary<string, bool>(bools);
		}
	}

	/// <summary>A named placeholder: drawing is not rebuilt.</summary>
	public class Sprite : Object
	{
		public Sprite(string name) { this.name = name; }
	}

	public class Material : Object
	{
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { return floats.TryGetValue(name, out float value) ? value : 0f; }
	}

	public class SpriteRenderer : Behaviour
	{
		Material ownMaterial;
		public Sprite sprite;

		/// <summary>The renderer's own material.</summary>
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } }

		internal override void Cloned()
		{
			base.Cloned();
			ownMaterial = null;
		}
	}

	public class CanvasGroup : Component
	{
		public float alpha = 1f;
	}

	public class Texture2D : Object
	{
		int width, height;

		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>Nothing is drawn, so the pixels stay blank.</summary>
		public void ReadPixels(Rect source, int destX, int destY) { }

		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			using (var stream = new MemoryStream())
			{
				BigGustave.PngBuilder.Create(width, height, true).Save(stream);
				return stream.ToArray();
			}
		}
	}

	/// <summary>A trigger shape at the transform's position: a box of halfSize rounded by roundness.</summary>
	public class Collider2D : Behaviour
	{
		internal virtual float roundness { get { return 0f; } }
		internal virtual Vector2 halfSize { get { return new Vector2(); } }

		internal bool Overlaps(Collider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			float dx = Math.Max(0f, Math.Abs(a.x - b.x) - halfSize.x - other.halfSize.x);
			float dy = Math.Max(0f, Math.Abs(a.y - b.y) - halfSize.y - other.halfSize.y);
			float reach = roundness + other.roundness;
			return dx * dx + dy * dy <= reach * reach;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal override float roundness { get { return radius; } }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1f, 1f);

		internal override Vector2 halfSize { get { return new Vector2(size.x / 2f, size.y / 2f); } }
	}

	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }

		public static SocialPlatforms.ILocalUser localUser { get { return Active.localUser; } }

		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
	}

	/// <summary>Keeps the calls made on it; the activity's startActivity prints what is shared.</summary>
	public class AndroidJavaObject
	{
		string className;
		List<string> calls = new List<string>();

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			calls.Add(methodName + "(" + string.Join(", ", args) + ")");
			if (methodName == "startActivity") Debug.Log("Activity started: " + args[0]);
		}

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (T)(object)this;
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			var result = new AndroidJavaObject(className);
			result.Call(methodName, args);
			return (T)(object)result;
		}

		public T GetStatic<T>(string fieldName)
		{
			return typeof(T) == typeof(string) ? (T)(object)fieldName : (T)(object)new AndroidJavaObject(className + "." + fieldName);
		}

		public override string ToString() { return className + " " + string.Join(" ", calls); }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads a registered scene at the end of the frame.</summary>
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
	}
}

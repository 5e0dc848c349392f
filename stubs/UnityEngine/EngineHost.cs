// Stand-in for the game engine's player loop (UnityEngine): the host's side that runs a frame, presses input, loads scenes and resets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal class Invocation
		{
			public MonoBehaviour target;
			public string method;
			public float due, repeat;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		static List<KeyValuePair<GameObject, float>> destroys = new List<KeyValuePair<GameObject, float>>();
		static List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static bool loading;
		static int frame;
		static KeyCode? nextKey;
		static bool nextMouse;
		static string nextButton;
		internal static KeyCode? key;
		internal static bool mouse;

		/// <summary>Unscaled seconds since the start; sounds play by it.</summary>
		public static float realTime { get; private set; }

		/// <summary>Set by Application.Quit.</summary>
		public static bool quit { get; internal set; }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		public static void PressKey(KeyCode code) { nextKey = code; }

		public static void PressMouse(int button) { nextMouse = button == 0; }

		/// <summary>Presses the active button with this object name in the next frame.</summary>
		public static void Click(string buttonName) { nextButton = buttonName; }

		/// <summary>Clears every object, timer and stand-in, and points the data folder at dataPath.</summary>
		public static void Reset(string dataPath)
		{
			objects.Clear(); invokes.Clear(); coroutines.Clear(); destroys.Clear(); timers.Clear(); scenes.Clear(); touching.Clear();
			pendingScene = null; loading = false; frame = 0; realTime = 0f; quit = false;
			nextKey = key = null; nextMouse = mouse = false; nextButton = null;
			Time.time = Time.deltaTime = 0f; Time.timeScale = 1f;
			Random.generator = new System.Random(0);
			AudioListener.volume = 1f;
			Application.dataPath = dataPath;
			Social.Active = null;
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.values = null;
			Heyzap.HZIncentivizedAd.Reset();
			Tapdaq.Reset();
			Unibiller.Reset();
			GooglePlayGames.PlayGamesPlatform.Reset();
		}

		/// <summary>Runs one frame: input, Start, Update, invokes and coroutines, triggers, end of frame, destroys.</summary>
		public static void Frame(float seconds)
		{
			frame++;
			realTime += seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			key = nextKey; mouse = nextMouse; nextKey = null; nextMouse = false;
			if (nextButton != null) PressButton();
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live && !b.started) { b.started = true; b.Send("Start"); }
			}
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.live && b.started) b.Send("Update");
			}
			RunInvokes();
			foreach (var timer in timers.Where(t => t.Key <= realTime).ToList())
			{
				timers.Remove(timer);
				Safely(timer.Value);
			}
			RunCoroutines(false);
			RunTriggers();
			RunCoroutines(true);
			foreach (var destroy in destroys.Where(d => d.Value <= Time.time).ToList())
			{
				destroys.Remove(destroy);
				DestroyNow(destroy.Key);
			}
			if (pendingScene != null) LoadPendingScene();
		}

		static MonoBehaviour[] Behaviours()
		{
			return objects.ToArray().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
		}

		static void PressButton()
		{
			string name = nextButton;
			nextButton = null;
			foreach (GameObject go in objects.ToArray())
			{
				UI.Button button = go.GetComponent<UI.Button>();
				if (go.name == name && go.activeInHierarchy && button != null && button.interactable)
				{
					Safely(button.onClick.Invoke);
					return;
				}
			}
			Debug.LogWarning("No active button named " + name);
		}

		// An exception in the game's code is logged, as the engine does, and the frame goes on.
		static void Safely(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
			}
		}

		// Wakes (Awake, then OnEnable) and sleeps the behaviours of an object and, when deep, of its children.
		internal static void Activate(GameObject go, bool deep = true)
		{
			foreach (Component c in go.components.ToArray())
			{
				if (!(c is Behaviour b)) continue;
				if (!b.awoken && !loading && go.activeInHierarchy)
				{
					b.awoken = true;
					(b as MonoBehaviour)?.Send("Awake");
				}
				Refresh(b);
			}
			if (!deep) return;
			foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
		}

		internal static void Refresh(Behaviour b)
		{
			bool running = b.awoken && b.enabled && b.gameObject.activeInHierarchy;
			if (running == b.live) return;
			b.live = running;
			if (!b.gameObject.activeInHierarchy) coroutines.RemoveAll(c => c.owner == (object)b);
			(b as MonoBehaviour)?.Send(running ? "OnEnable" : "OnDisable");
		}

		static void RunInvokes()
		{
			foreach (Invocation invocation in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Contains(invocation)) continue;
				if (invocation.repeat >= 0f) invocation.due += invocation.repeat;
				else invokes.Remove(invocation);
				if (!invocation.target.destroyed) invocation.target.Send(invocation.method);
			}
		}

		// Null and WaitForSeconds resume in a later frame; WaitForEndOfFrame at the end of this one.
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (!coroutines.Contains(c)) continue;
				bool ready = endOfFrame
					? c.waiting is WaitForEndOfFrame
					: !(c.waiting is WaitForEndOfFrame) && c.frame < frame && (!(c.waiting is WaitForSeconds) || Time.time >= c.resumeAt);
				if (ready) Step(c);
			}
		}

		internal static void Step(Coroutine c)
		{
			c.frame = frame;
			bool more = false;
			Safely(() => more = c.routine.MoveNext());
			if (!more)
			{
				coroutines.Remove(c);
				return;
			}
			c.waiting = c.routine.Current;
			if (c.waiting is WaitForSeconds wait) c.resumeAt = Time.time + wait.seconds;
		}

		static void RunTriggers()
		{
			List<Collider2D> colliders = objects.ToArray().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			var entered = new List<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					var pair = (colliders[i], colliders[j]);
					if (!colliders[i].Overlaps(colliders[j])) continue;
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			}
			touching = now;
			foreach (var (a, b) in entered)
			{
				SendTrigger(a.gameObject, b);
				SendTrigger(b.gameObject, a);
			}
		}

		static void SendTrigger(GameObject go, Collider2D other)
		{
			foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (b.live) b.Send("OnTriggerEnter2D", other);
			}
		}

		internal static void ScheduleDestroy(GameObject go, float at)
		{
			destroys.Add(new KeyValuePair<GameObject, float>(go, at));
		}

		// OnDisable first, then the object and its children are gone.
		static void DestroyNow(GameObject go)
		{
			if (go.destroyed) return;
			go.active = false;
			Activate(go);
			MarkDestroyed(go.transform);
			go.transform.parent?.children.Remove(go.transform);
			invokes.RemoveAll(i => i.target.destroyed);
			coroutines.RemoveAll(c => c.owner.destroyed);
		}

		static void MarkDestroyed(Transform t)
		{
			t.gameObject.destroyed = true;
			foreach (Component c in t.gameObject.components) c.destroyed = true;
			objects.Remove(t.gameObject);
			foreach (Transform child in t.children) MarkDestroyed(child);
		}

		/// <summary>Runs an action of a stand-in after some unscaled seconds.</summary>
		internal static void Later(float seconds, Action action)
		{
			timers.Add(new KeyValuePair<float, Action>(realTime + seconds, action));
		}

		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			return pendingOperation = new AsyncOperation();
		}

		// The old scene's roots go unless kept; the new scene is set up, then woken object by object.
		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject root in objects.Where(go => go.transform.parent == null && !go.kept).ToList()) DestroyNow(root);
			loading = true;
			int first = objects.Count;
			scenes[name]();
			loading = false;
			foreach (GameObject go in objects.GetRange(first, objects.Count - first).ToArray()) Activate(go, false);
			pendingOperation.progress = 1f;
		}
	}
}

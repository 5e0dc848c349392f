using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a reset engine, fresh script statics and an empty data folder, and reads
/// the game's log.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();
	protected readonly string data = Directory.CreateTempSubdirectory().FullName;

	protected GameTest()
	{
		Console.SetOut(log);
		Reset();
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Directory.Delete(data, true);
	}

	protected string Log { get { return log.ToString(); } }

	protected string LogSince(int mark) { return Log.Substring(mark); }

	/// <summary>A new run of the program on the same data folder.</summary>
	protected void Reset()
	{
		EngineHost.Reset(data);
		foreach (Type type in typeof(GameManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsLiteral && !f.IsInitOnly))
			{
				field.SetValue(null, null);
			}
			type.TypeInitializer?.Invoke(null, null);
		}
	}

	/// <summary>Starts the program and waits until the main menu shows.</summary>
	protected void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene("00-Loading");
		Run("wait 3");
	}

	protected string Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
		return Program.Status();
	}

	protected GameObject Canvas(string name) { return UIController.instance.GetCanvas(name); }

	protected int Score { get { return GameManager.Instance.Score; } }

	protected AudioSource[] Sources()
	{
		Transform audio = AudioManager.instance.transform;
		return Enumerable.Range(0, audio.childCount).Select(i => audio.GetChild(i).GetComponent<AudioSource>()).ToArray();
	}

	protected bool Heads { get { return HeadController.instance.pooledHeads.Any(h => h.activeSelf); } }

	protected string Text(string canvas, string label) { return Canvas(canvas).transform.FindChild(label).GetComponent<UnityEngine.UI.Text>().text; }

	/// <summary>Swings (tap or Space) whenever a live head is inside the attack zone, until the score is reached.</summary>
	protected void PlayTo(int points)
	{
		for (int frame = 0; Score < points && frame < 12000; frame++)
		{
			bool inZone = HeadController.instance.pooledHeads.Any(h => h.activeSelf && h.GetComponent<CircleCollider2D>().enabled && Math.Abs(h.transform.position.x) < 1.3f);
			Run(inZone ? (Score % 2 == 0 ? "tap" : "key Space") : "wait 0.01");
		}
	}

	/// <summary>Plays from the main menu to the given score, then lets the next head pass.</summary>
	protected void PlayRound(int points)
	{
		Run("click Play");
		PlayTo(points);
		for (int i = 0; i < 600 && !GameManager.Instance.IsWaitingForRetry && !GameManager.Instance.IsGameOver; i++) Run("wait 0.01");
	}
}

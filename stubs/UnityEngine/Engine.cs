// Stand-in for the game engine (not the engine itself): the scene list and frame loop that the host
// drives, and the application, time, input and screen state that the host sets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> destroys = new List<GameObject>();
		internal static string pendingScene;
		static double fixedTime;
		public static string sceneName;

		public static void Register(string name, Action builder)
		{
			scenes[name] = builder;
		}

		// 新しいゲーム: オブジェクト、終了コード、入力、画面を初期状態に戻す
		public static void Reset()
		{
			GameObject.live.Clear();
			destroys.Clear();
			pendingScene = null;
			fixedTime = 0;
			Application.exitCode = null;
			Input.Release();
			Screen.width = 1920;
			Screen.height = 1080;
			AudioSource.played.Clear();
		}

		// 古いシーンのオブジェクトを消し、ビルダーで作ったオブジェクトの Awake を呼ぶ
		public static void Load(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder)) {
				Console.Error.WriteLine("Scene '" + name + "' is not registered");
				return;
			}
			GameObject.live.RemoveAll(o => !o.kept);
			sceneName = name;
			builder();
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.awoken)) {
				behaviour.awoken = true;
				Call(behaviour, "Awake");
			}
			Flush();
		}

		// 1 フレーム (1/60 秒): Start, 0.02 秒ごとの FixedUpdate と物理, Update, LateUpdate, シーン読み込み,
		// 削除。シーンを読み込んだフレームなら true を返す
		public static bool Frame()
		{
			foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			for (fixedTime += 1.0 / 60; fixedTime > 0.02 - 1e-9; fixedTime -= 0.02) {
				Time.deltaTime = 0.02f;
				Each("FixedUpdate");
				Physics.Step(0.02f);
			}
			Time.deltaTime = 1f / 60;
			Each("Update");
			Each("LateUpdate");
			Input.EndFrame();
			string next = pendingScene;
			pendingScene = null;
			if (next != null) {
				Load(next);
			}
			Flush();
			return next != null;
		}

		static void Flush()
		{
			GameObject.live.RemoveAll(destroys.Contains);
			destroys.Clear();
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Object.FindObjectsByType<MonoBehaviour>(FindObjectsSortMode.None).ToList();
		}

		static void Each(string callback)
		{
			foreach (MonoBehaviour behaviour in Behaviours()) {
				Call(behaviour, callback);
			}
		}

		// スクリプトの private なコールバックも名前で呼ぶ。例外は表示して続ける
		static void Call(MonoBehaviour behaviour, string callback)
		{
			MethodInfo method = behaviour.GetType().GetMethod(callback, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			try {
				method?.Invoke(behaviour, null);
			} catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}

	public static class Application
	{
		public static int targetFrameRate;
		public static int? exitCode;

		// 最初に渡されたコードを残す。ホストはそのフレームの後で止まる
		public static void Quit(int code)
		{
			exitCode ??= code;
		}
	}

	public static class Time
	{
		public static float deltaTime;
	}

	public static class Screen
	{
		/// <summary>
		/// In this stub these are writable fields so that the host can resize the screen. In Unity,
		/// Screen.width and Screen.height are read-only.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public enum KeyCode { Q, T }

	public static class Input
	{
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool click;

		public static void SetAxis(string axisName, float value)
		{
			axes[axisName] = value;
		}

		public static void SetKey(KeyCode key, bool pressed)
		{
			if (!pressed) {
				held.Remove(key);
			} else if (held.Add(key)) {
				down.Add(key);
			}
		}

		public static void Click()
		{
			click = true;
		}

		/// <summary>
		/// This stub returns the set value at once and gives 0 for a name that was never set. Unity
		/// smooths the keyboard axes and throws for an axis that is not set up in the input
		/// manager.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			return axes.TryGetValue(axisName, out float value) ? value : 0f;
		}

		public static bool GetKey(KeyCode key)
		{
			return held.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && click;
		}

		internal static void EndFrame()
		{
			down.Clear();
			click = false;
		}

		internal static void Release()
		{
			axes.Clear();
			held.Clear();
			EndFrame();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}

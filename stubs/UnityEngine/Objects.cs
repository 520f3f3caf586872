// Stand-in for the game engine (not the engine itself): objects, components and their look-ups.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum FindObjectsSortMode { None }

	public class Object
	{
		public virtual string name { get; set; }

		// 読み込んだシーンと DontDestroyOnLoad で残したオブジェクトから探す
		public static T[] FindObjectsByType<T>(FindObjectsSortMode sortMode) where T : Component
		{
			return GameObject.live.SelectMany(o => o.components).OfType<T>().ToArray();
		}

		// 削除はフレームの最後に行う
		public static void Destroy(GameObject obj)
		{
			Engine.destroys.Add(obj);
		}

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.kept = true;
		}
	}

	public class GameObject : Object
	{
		internal static readonly List<GameObject> live = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal bool kept;
		public string tag;
		public readonly Transform transform = new Transform();

		public GameObject(string name)
		{
			this.name = name;
			live.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public static GameObject Find(string name)
		{
			return live.Find(o => o.name == name);
		}

		/// <summary>
		/// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return live.Where(o => o.tag == tag).ToArray();
		}
	}

	public class Transform
	{
		public Vector3 position;
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;
	}
}

// Stand-in for the game engine (not the engine itself): renderers, materials, camera, audio that
// records each clip played, and UI text. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object { }

	public struct Color
	{
		public float r, g, b;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}

	public class Material
	{
		public Color color = new Color(1f, 1f, 1f);
		public Texture mainTexture;
	}

	public class Renderer : Component
	{
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public struct Rect
	{
		public float x, y, width, height;

		public void Set(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect;
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public static readonly List<AudioClip> played = new List<AudioClip>();
		public AudioClip clip;

		public void Play()
		{
			played.Add(clip);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}

// Stands in for Unity's engine: asset types (textures, sprites, materials, fonts, texts, clips, ScriptableObject).
using System;

namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public sealed class Texture2D : Texture
	{
		readonly int _width, _height;
		readonly Color[] _pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipChain)
		{
			_width = width;
			_height = height;
			_pixels = new Color[width * height];
		}

		public void SetPixel(int x, int y, Color color) { _pixels[y * _width + x] = color; }

		/// <summary>
		/// Empty here; Unity's Apply uploads the pixels set by SetPixel to the GPU.
		/// </summary>
		public void Apply() { }
	}

	public sealed class MovieTexture : Texture
	{
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Only sets isPlaying; Unity's MovieTexture also starts decoding the movie.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public sealed class Sprite : Object
	{
	}

	public class Material : Object
	{
		public Texture mainTexture { get; set; }
	}

	public sealed class Font : Object
	{
	}

	public class TextAsset : Object
	{
		readonly string _text;

		public TextAsset(string text) { _text = text; }

		public string text { get { return _text; } }
	}

	public sealed class AudioClip : Object
	{
		readonly float _length;

		// The host's placeholder for an imported clip.
		public AudioClip(string name, float length) { this.name = name; _length = length; }

		public float length { get { return _length; } }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
			Host.Send(so, "Awake");
			Host.Send(so, "OnEnable");
			return so;
		}
	}
}

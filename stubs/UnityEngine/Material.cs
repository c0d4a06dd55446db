// Stand-in for UnityEngine.Material and UnityEngine.Shader: a material keeps its colour and texture
// offsets; Shader.Find answers one shader object per name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		private Color _color = Color.white;
		private Dictionary<string, Vector2> _textureOffsets = new Dictionary<string, Vector2>();

		// Blank material, as the stand-in gives an unset reference.
		public Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			if (shader != null)
				name = shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			_color = source._color;
			_textureOffsets = new Dictionary<string, Vector2>(source._textureOffsets);
		}

		public Shader shader { get; set; }

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}

		public void SetTextureOffset(string name, Vector2 value)
		{
			_textureOffsets[name] = value;
		}

		public Vector2 GetTextureOffset(string name)
		{
			Vector2 offset;
			return _textureOffsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
		}
	}

	public sealed class Shader : Object
	{
		private static readonly Dictionary<string, Shader> _shaders = new Dictionary<string, Shader>();

		private Shader()
		{
		}

		public static Shader Find(string name)
		{
			Shader shader;
			if (!_shaders.TryGetValue(name, out shader))
			{
				shader = new Shader();
				shader.name = name;
				_shaders[name] = shader;
			}
			return shader;
		}
	}
}

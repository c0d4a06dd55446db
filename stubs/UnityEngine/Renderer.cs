// Stand-in for UnityEngine.Renderer and its kinds (SpriteRenderer, LineRenderer, TrailRenderer, MeshRenderer):
// nothing is drawn; each keeps the state the game sets and reads back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		private bool _enabled = true;
		private Material _material;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		// Unity gives each renderer its own material instance on first access.
		public Material material
		{
			get
			{
				if (_material == null)
					_material = new Material();
				return _material;
			}
			set { _material = value; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		private Color _color = Color.white;

		public Sprite sprite { get; set; }

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		private List<Vector3> _positions = new List<Vector3> { Vector3.zero, new Vector3(0f, 0f, 1f) };

		public float startWidth { get; set; } = 1f;

		public int positionCount
		{
			get { return _positions.Count; }
			set
			{
				while (_positions.Count > value)
					_positions.RemoveAt(_positions.Count - 1);
				while (_positions.Count < value)
					_positions.Add(Vector3.zero);
			}
		}

		public void SetPosition(int index, Vector3 position)
		{
			if (index < 0 || index >= _positions.Count)
				throw new ArgumentOutOfRangeException("index", "LineRenderer.SetPosition index out of bounds");
			_positions[index] = position;
		}

		public Vector3 GetPosition(int index)
		{
			if (index < 0 || index >= _positions.Count)
				throw new ArgumentOutOfRangeException("index", "LineRenderer.GetPosition index out of bounds");
			return _positions[index];
		}
	}

	// A trail keeps no points here (nothing moves a renderer), so Clear has nothing to drop.
	public class TrailRenderer : Renderer
	{
		public void Clear()
		{
		}
	}
}

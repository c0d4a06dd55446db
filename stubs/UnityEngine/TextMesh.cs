// Stand-in for UnityEngine.TextMesh (3D text in the world): keeps its text and colour.
using System;

namespace UnityEngine
{
	public class TextMesh : Component
	{
		private string _text = "";
		private Color _color = Color.white;

		public string text
		{
			get { return _text; }
			set { _text = value; }
		}

		public Color color
		{
			get { return _color; }
			set { _color = value; }
		}
	}
}

// Stand-in for UnityEngine.Sprite: art is absent, so a sprite is a blank with a name and a pixel size.
using System;

namespace UnityEngine
{
	public sealed class Sprite : Object
	{
		// A blank sprite counts as 100 x 100 pixels at 100 pixels per unit, so size fitting has a ratio.
		public Sprite()
		{
			rect = new Rect(0f, 0f, 100f, 100f);
			pixelsPerUnit = 100f;
		}

		public Rect rect { get; set; }

		public float pixelsPerUnit { get; set; }
	}
}

// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image and Text: nothing is drawn; each keeps the
// colour, material, sprite, fill and text the game sets.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;
		private Material m_Material;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		// Unity answers a default material when none is set; here each graphic gets its own on first use.
		public virtual Material material
		{
			get
			{
				if (m_Material == null)
					m_Material = new Material();
				return m_Material;
			}
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
		}
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		private Sprite m_Sprite;
		private float m_FillAmount = 1f;

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		// Sizes the rect to the sprite's pixel size (a canvas of 100 reference pixels per unit).
		public void SetNativeSize()
		{
			if (m_Sprite == null)
				return;
			RectTransform rect = rectTransform;
			if (rect == null)
				return;
			float scale = m_Sprite.pixelsPerUnit / 100f;
			rect.anchorMax = rect.anchorMin;
			rect.sizeDelta = new Vector2(m_Sprite.rect.width / scale, m_Sprite.rect.height / scale);
		}
	}

	public class Text : MaskableGraphic
	{
		private string m_Text = "";

		// As in Unity, a null text is kept as an empty one.
		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
	}
}

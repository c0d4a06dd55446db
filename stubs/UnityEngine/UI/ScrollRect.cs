// Stand-in for UnityEngine.UI.ScrollRect: holds its content (a "Content" child when none is set) and its
// normalized scroll position; a change of position is reported through onValueChanged, as Unity's scroll
// view does. Nothing is laid out, so the content does not move.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class ScrollRect : UIBehaviour
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField] private RectTransform m_Content;
		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
		private Vector2 m_NormalizedPosition = new Vector2(0f, 1f);

		// A scroll view holds its content in a child; one built without a scene gets that child here.
		protected override void Awake()
		{
			if (m_Content == null)
			{
				GameObject go = new GameObject("Content");
				go.transform.SetParent(transform, false);
				m_Content = go.transform as RectTransform;
			}
		}

		public RectTransform content
		{
			get { return m_Content; }
			set { m_Content = value; }
		}

		public ScrollRectEvent onValueChanged
		{
			get { return m_OnValueChanged; }
			set { m_OnValueChanged = value; }
		}

		public Vector2 normalizedPosition
		{
			get { return m_NormalizedPosition; }
			set
			{
				if (m_NormalizedPosition == value)
					return;
				m_NormalizedPosition = value;
				m_OnValueChanged.Invoke(m_NormalizedPosition);
			}
		}

		public float horizontalNormalizedPosition
		{
			get { return m_NormalizedPosition.x; }
			set { normalizedPosition = new Vector2(value, m_NormalizedPosition.y); }
		}

		public float verticalNormalizedPosition
		{
			get { return m_NormalizedPosition.y; }
			set { normalizedPosition = new Vector2(m_NormalizedPosition.x, value); }
		}
	}
}

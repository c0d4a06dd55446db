// Stand-in for UnityEngine.Transform and RectTransform: the parent/child tree with local position,
// rotation and scale, world values composed from the parents, sibling order and Find by "A/B" path.
// A RectTransform keeps its UI sizes; its anchoredPosition is its local x/y.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		private Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
		private Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
		private Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		internal Transform()
		{
		}

		// ---- local values ----

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		// ---- world values ----

		public Vector3 position
		{
			get { return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		/// <summary>
		/// Multiplies the parents' local scales axis by axis and ignores their rotations, so under
		/// a rotated, unevenly scaled parent this stub gives another value than Unity, whose
		/// lossyScale comes from the world matrix.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				if (m_Parent == null)
					return m_LocalScale;
				Vector3 p = m_Parent.lossyScale;
				return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
			}
		}

		public Vector3 up
		{
			get { return rotation * new Vector3(0f, 1f, 0f); }
		}

		public Vector3 right
		{
			get { return rotation * new Vector3(1f, 0f, 0f); }
		}

		public Vector3 TransformPoint(Vector3 localPoint)
		{
			Vector3 s = lossyScale;
			Vector3 scaled = new Vector3(localPoint.x * s.x, localPoint.y * s.y, localPoint.z * s.z);
			return position + rotation * scaled;
		}

		public Vector3 InverseTransformPoint(Vector3 worldPoint)
		{
			Vector3 v = Quaternion.Inverse(rotation) * (worldPoint - position);
			Vector3 s = lossyScale;
			return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		// In the object's own axes, as Unity's default Space.Self.
		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulers)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);
		}

		// ---- tree ----

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
					t = t.m_Parent;
				return t;
			}
		}

		public int childCount
		{
			get { return m_Children.Count; }
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == m_Parent)
				return;
			for (Transform t = p; t != null; t = t.m_Parent)
				if (t == this)
					return;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if (m_Parent != null)
				m_Parent.m_Children.Remove(this);
			m_Parent = p;
			if (p != null)
				p.m_Children.Add(this);
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				if (p != null)
				{
					Vector3 ps = p.lossyScale;
					m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
				}
				else
					m_LocalScale = worldScale;
			}
			EngineLoop.RefreshHierarchy(m_GameObject);
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
				throw new UnityException("Transform child out of bounds");
			return m_Children[index];
		}

		public int GetSiblingIndex()
		{
			return m_Parent == null ? EngineLoop.RootIndex(m_GameObject) : m_Parent.m_Children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root object keeps its place in this stub, so SetSiblingIndex, SetAsFirstSibling
			// and SetAsLastSibling do nothing on it, unlike Unity, which reorders the scene's root
			// objects.
			if (m_Parent == null)
				return;
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			if (index < 0)
				index = 0;
			if (index > list.Count)
				index = list.Count;
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			if (m_Parent != null)
				SetSiblingIndex(m_Parent.m_Children.Count);
		}

		// A child by name, or a descendant by "A/B/C" path; inactive children are found too.
		public Transform Find(string n)
		{
			if (n == null)
				return null;
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
					continue;
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public IEnumerator GetEnumerator()
		{
			return m_Children.ToArray().GetEnumerator();
		}

		internal void CopyLocalFrom(Transform other)
		{
			m_LocalPosition = other.m_LocalPosition;
			m_LocalRotation = other.m_LocalRotation;
			m_LocalScale = other.m_LocalScale;
			RectTransform a = this as RectTransform;
			RectTransform b = other as RectTransform;
			if (a != null && b != null)
			{
				a.m_SizeDelta = b.m_SizeDelta;
				a.m_AnchorMin = b.m_AnchorMin;
				a.m_AnchorMax = b.m_AnchorMax;
				a.m_Pivot = b.m_Pivot;
			}
		}
	}

	public sealed class RectTransform : Transform
	{
		internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
		internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
		internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
		internal Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		public Vector2 sizeDelta
		{
			get { return m_SizeDelta; }
			set { m_SizeDelta = value; }
		}

		public Vector2 anchorMin
		{
			get { return m_AnchorMin; }
			set { m_AnchorMin = value; }
		}

		public Vector2 anchorMax
		{
			get { return m_AnchorMax; }
			set { m_AnchorMax = value; }
		}

		/// <summary>
		/// Unity measures anchoredPosition from the anchors' reference point, so it matches the
		/// local x/y only when the anchors sit at the parent's pivot; this stub always uses the
		/// local x/y.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return new Vector2(localPosition.x, localPosition.y); }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y);
			}
			set
			{
				Vector2 max = offsetMax;
				SetOffsets(value, max);
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y));
			}
			set
			{
				Vector2 min = offsetMin;
				SetOffsets(min, value);
			}
		}

		private void SetOffsets(Vector2 min, Vector2 max)
		{
			m_SizeDelta = new Vector2(max.x - min.x, max.y - min.y);
			anchoredPosition = new Vector2(min.x + m_SizeDelta.x * m_Pivot.x, min.y + m_SizeDelta.y * m_Pivot.y);
		}

		// The rectangle in local space around the pivot (anchors are not stretched here).
		public Rect rect
		{
			get { return new Rect(-m_SizeDelta.x * m_Pivot.x, -m_SizeDelta.y * m_Pivot.y, m_SizeDelta.x, m_SizeDelta.y); }
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}

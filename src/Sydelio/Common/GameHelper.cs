using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers for vectors, lists, child objects and image sizes.
/// </summary>
public static class GameHelper
{
	/// <summary>
	/// Sets the image's width and makes its height keep the sprite's aspect ratio.
	/// </summary>
	public static void SetSizeFollowWidth(this Image image, float width)
	{
		image.rectTransform.sizeDelta = GetSizeFollowWidth(image, width);
	}

	/// <summary>
	/// Sets the image's height and makes its width keep the sprite's aspect ratio.
	/// </summary>
	public static void SetSizeFollowHeight(this Image image, float height)
	{
		image.rectTransform.sizeDelta = GetSizeFollowHeight(image, height);
	}

	internal static Vector2 GetSizeFollowWidth(Image image, float width)
	{
		Rect rect = image.sprite.rect;
		return new Vector2(width, width * rect.height / rect.width);
	}

	internal static Vector2 GetSizeFollowHeight(Image image, float height)
	{
		Rect rect = image.sprite.rect;
		return new Vector2(height * rect.width / rect.height, height);
	}

	/// <summary>
	/// The vector turned by angle degrees, counter-clockwise for a positive angle.
	/// </summary>
	public static Vector2 Rotate(Vector2 vector, float angle)
	{
		float radian = angle * Mathf.Deg2Rad;
		float sin = Mathf.Sin(radian);
		float cos = Mathf.Cos(radian);
		return new Vector2(vector.x * cos - vector.y * sin, vector.x * sin + vector.y * cos);
	}

	/// <summary>
	/// The direction's angle in degrees from the positive x axis, counter-clockwise (-180 to 180).
	/// </summary>
	public static float GetAngle(Vector2 direction)
	{
		return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Puts the elements in a random order, in place.
	/// </summary>
	public static void Shuffle<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T temp = list[i];
			list[i] = list[j];
			list[j] = temp;
		}
	}

	/// <summary>
	/// A new list of the positions mirrored across the y axis (x negated).
	/// </summary>
	public static List<Vector3> FlipList(List<Vector3> positions)
	{
		List<Vector3> flipped = new List<Vector3>(positions.Count);
		foreach (Vector3 position in positions)
		{
			flipped.Add(new Vector3(-position.x, position.y, position.z));
		}
		return flipped;
	}

	/// <summary>
	/// The direct children of parent, in sibling order.
	/// </summary>
	public static List<GameObject> GetAllChilds(Transform parent)
	{
		List<GameObject> childs = new List<GameObject>(parent.childCount);
		for (int i = 0; i < parent.childCount; i++)
		{
			childs.Add(parent.GetChild(i).gameObject);
		}
		return childs;
	}

	public static void DeleteImmediateAllChilds(Transform parent)
	{
		for (int i = parent.childCount - 1; i >= 0; i--)
		{
			Object.DestroyImmediate(parent.GetChild(i).gameObject);
		}
	}
}

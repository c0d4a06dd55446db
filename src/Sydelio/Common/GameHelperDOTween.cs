using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tweened forms of the GameHelper size helpers.
/// </summary>
public static class GameHelperDOTween
{
	/// <summary>
	/// Tweens the image to the given width, its height keeping the sprite's aspect ratio.
	/// </summary>
	public static Tween DOSetSizeFollowWidth(this Image image, float width, float duration)
	{
		RectTransform rectTransform = image.rectTransform;
		Vector2 from = rectTransform.sizeDelta;
		Vector2 to = GameHelper.GetSizeFollowWidth(image, width);
		return DOTween.To(t => rectTransform.sizeDelta = Vector2.Lerp(from, to, t), 0f, 1f, duration);
	}
}

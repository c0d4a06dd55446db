using UnityEngine;
using UnityEngine.UI;

namespace Belmevia
{
    public static class RectTransformExtend
    {
        /// <summary>
        /// Fits the icon inside its parent, less sizeMinusViaParent units on each axis, keeping its
        /// native aspect ratio.
        /// </summary>
        public static void ResizeIconReward(this RectTransform iconRectTransform, float sizeMinusViaParent)
        {
            Vector2 parentSize = iconRectTransform.transform.parent.GetComponent<RectTransform>().sizeDelta;

            // SetNativeSize changes anchorMax to match anchorMin, so both anchors are saved and
            // restored around it.
            Vector2 savedAnchorMax = iconRectTransform.anchorMax;
            Vector2 savedAnchorMin = iconRectTransform.anchorMin;
            iconRectTransform.GetComponent<Image>().SetNativeSize();
            iconRectTransform.anchorMax = savedAnchorMax;
            iconRectTransform.anchorMin = savedAnchorMin;
            iconRectTransform.anchoredPosition = Vector3.zero;

            // Example: parent 230x100, a margin of 30, native icon 100x50. Fitting to width gives
            // 200x100; the height limit 70 gives 0.7, so the result is 140x70.
            float widthScale = (parentSize.x - sizeMinusViaParent) / iconRectTransform.sizeDelta.x;
            iconRectTransform.sizeDelta = new Vector2(parentSize.x - sizeMinusViaParent,
                iconRectTransform.sizeDelta.y * widthScale);

            float heightScale = (parentSize.y - sizeMinusViaParent) / iconRectTransform.sizeDelta.y;
            if (heightScale <= 1)
            {
                iconRectTransform.sizeDelta = new Vector2(iconRectTransform.sizeDelta.x * heightScale,
                    parentSize.y - sizeMinusViaParent);
            }
        }
    }
}

/*
 * Tests how much of a UI element lies on screen. It projects the element's four world corners
 * through a camera and counts those inside the screen rectangle. Full visibility needs all four
 * corners; any visibility needs one.
 */
using UnityEngine;

public static class RendererExtensions {
    private static int CountCornersVisibleFrom(this RectTransform rectTransform, Camera camera) {
        Rect screenBounds = new Rect(0f, 0f, Screen.width, Screen.height); 
        Vector3[] objectCorners = new Vector3[4];
        rectTransform.GetWorldCorners(objectCorners);
 
        int visibleCorners = 0;
        var tempScreenSpaceCorner = Vector3.zero; 
        foreach (var corner in objectCorners) {
            tempScreenSpaceCorner = camera.WorldToScreenPoint(corner);
            // Rect.Contains excludes the far edges, so on a 1920-wide screen a corner at x = 1920
            // isn't counted.
            if (screenBounds.Contains(tempScreenSpaceCorner)) {
                visibleCorners++;
            }
        }
        return visibleCorners;
    }

    public static bool IsFullyVisibleFrom(this RectTransform rectTransform, Camera camera) {
        return CountCornersVisibleFrom(rectTransform, camera) == 4; // True if all 4 corners are visible
    }

    public static bool IsVisibleFrom(this RectTransform rectTransform, Camera camera) {
        return CountCornersVisibleFrom(rectTransform, camera) > 0; // True if any corners are visible
    }
}

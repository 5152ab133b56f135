using UnityEngine;

namespace SyreRia
{
	public class TransformUtils
	{
		public static Canvas FindCanvas(Transform transform)
		{
			return transform.GetComponentInParent<Canvas>();
		}

		/// <summary>The world y of the rect's top edge.</summary>
		public static float GetRectTransformTop(RectTransform rectTransform)
		{
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);
			return corners[1].y;
		}

		/// <summary>The rect in screen pixels, drawn by <paramref name="canvas"/>.</summary>
		public static Rect GetScreenRect(RectTransform rectTransform, Canvas canvas)
		{
			Vector3[] corners = new Vector3[4];
			rectTransform.GetWorldCorners(corners);

			Camera camera = getCanvasCamera(canvas);
			Vector2 min = RectTransformUtility.WorldToScreenPoint(camera, corners[0]);
			Vector2 max = RectTransformUtility.WorldToScreenPoint(camera, corners[2]);
			return new Rect(min.x, min.y, max.x - min.x, max.y - min.y);
		}

		/// <summary>The distances from the rect's edges to the screen's edges; null for a rect on no canvas.</summary>
		public static Margins GetMarginsForRect(RectTransform rectTransform)
		{
			Canvas canvas = FindCanvas(rectTransform);
			if (canvas == null)
			{
				return null;
			}

			Rect rect = GetScreenRect(rectTransform, canvas);
			return new Margins(Screen.height - rect.yMax, rect.xMin, rect.yMin, Screen.width - rect.xMax);
		}

		/// <summary>The position that puts a UI rect over a world point that <paramref name="camera"/> shows.</summary>
		public static Vector3 SetRectTransformToWorldPoint(Camera camera, RectTransform rectTransform, Vector3 worldPoint)
		{
			Vector2 screenPoint = RectTransformUtility.WorldToScreenPoint(camera, worldPoint);

			Vector3 position;
			RectTransformUtility.ScreenPointToWorldPointInRectangle(rectTransform, screenPoint, getCanvasCamera(FindCanvas(rectTransform)), out position);
			return position;
		}

		private static Camera getCanvasCamera(Canvas canvas)
		{
			return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
		}
	}
}

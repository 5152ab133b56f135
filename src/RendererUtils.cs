using UnityEngine;

public static class RendererUtils
{
	public enum Pivot
	{
		Bottom,
		TopRight
	}

	/// <summary>The world point of the sprite's bounds at <paramref name="pivot"/>.</summary>
	public static Vector3 GetSpritePosition(SpriteRenderer renderer, Pivot pivot)
	{
		Bounds bounds = renderer.bounds;
		Vector3 half = bounds.size * 0.5f;

		switch (pivot)
		{
			case Pivot.Bottom:
				return bounds.center + new Vector3(0f, -half.y, 0f);
			case Pivot.TopRight:
				return bounds.center + new Vector3(half.x, half.y, 0f);
		}
		return bounds.center;
	}
}

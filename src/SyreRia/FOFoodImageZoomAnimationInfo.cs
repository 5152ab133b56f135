/*
 * Carries the image URL and the screen position a zoom animation starts from; both are set once in
 * the constructor and only read afterwards.
 */
using UnityEngine;

namespace SyreRia
{
	public class FOFoodImageZoomAnimationInfo : FOAnimationInfo
	{
		private Vector3 fromPosition;
		private string imageUrl;

		public FOFoodImageZoomAnimationInfo (string imageUrl, Vector3 fromPosition)
		{
			this.imageUrl = imageUrl;
			this.fromPosition = fromPosition;
		}

		public string ImageUrl {
			get {
				return imageUrl;
			}
		}

		public Vector3 FromPosition {
			get {
				return fromPosition;
			}
		}

	}
}

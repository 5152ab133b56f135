/*
 * Popup whose loader image rotates about Z at 400 degrees per second of game time.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOSpinnerPopup : FOAbstractPopup
	{
		[SerializeField]
		private Image loaderImage;

		public void Initialize(string text)
		{
		}

		void Update()
		{
			loaderImage.transform.eulerAngles = Vector3.forward * Time.time * 400f;
		}
	}
}

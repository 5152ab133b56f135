/*
 * Swaps the nav bar between an assistance item and a flight item, playing move and alpha
 * transitions so that one item comes in while the other goes out.
 */
using UnityEngine;

namespace SyreRia
{
	public class NavBarAnimator : MonoBehaviour
	{
		public CanvasGroup assistanceButton;
		public TransitionMove assistanceItemBottomMove;
		public TransitionMove assistenceItemTopMove;
		public TransitionAlpha assistenceItemAlpha;

		public CanvasGroup flightButton;
		public TransitionMove flightItemBottomMove;
		public TransitionMove flightItemTopMove;
		public TransitionAlpha flightItemAlpha;
					
		/// <summary>
		/// After this only the assistance button takes input; ShowFlight does the mirror image and
		/// leaves only the flight button interactive.
		/// </summary>
		public void ShowAssistance()
		{
			assistanceItemBottomMove.playForward();
			assistenceItemAlpha.playReverse();
			assistanceButton.interactable = true;

			flightItemTopMove.playForward();
			flightItemAlpha.playForward();
			flightButton.interactable = false;

		}
		public void ShowFlight()
		{
			flightItemBottomMove.playForward();
			flightItemAlpha.playReverse();
			flightButton.interactable = true;


			assistenceItemTopMove.playForward();
			assistenceItemAlpha.playForward();
			assistanceButton.interactable = false;
		}
	}
}

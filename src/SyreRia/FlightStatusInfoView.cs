/*
 * Switches the flight area between a flight summary and a tap-to-choose prompt, and changes the
 * text colours when its button is pressed and released.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FlightStatusInfoView : MonoBehaviour
	{
		private const string NO_FLIGHT_TEXT = "Tap to choose\n your flight";
		private const string FLIGHT_STATUS_FORMAT = "Flight {0} to {1}";

		[SerializeField]
		private Button Button;
		[SerializeField]
		private GameObject TitleText;
		[SerializeField]
		private Text InfoText;
		[SerializeField]
		private Text flightText;
		
		/// <summary>
		/// A null info shows the prompt and enables the button; any other info shows the title,
		/// disables the button and displays the two airport codes.
		/// </summary>
		public void Initialize(FlightInfo info)
		{
			if(info != null)
			{
				setSchedule(info);
			}
			else
			{
				setNoSchedule();
			}
		}
		
		public void onFlightButtonDown()
		{
			flightText.color = Color.white;
			InfoText.color = Color.white;
		}
		
		public void onFlightButtonUp()
		{
			// Release puts back the grey tint of 0.6 on both texts, and a press sets them to
			// white.
			flightText.color = new Color(0.6f,0.6f,0.6f, 1f);
			InfoText.color = new Color(0.6f,0.6f,0.6f, 1f);
		}
		
		private void setNoSchedule()
		{
			// Each state change is made only when it differs from the current state.
			if(TitleText.activeInHierarchy)
			{
				TitleText.SetActive(false);
			}

			if(!Button.interactable)
			{
				Button.interactable = true;
			}
			InfoText.text = NO_FLIGHT_TEXT;
		}
		
		private void setSchedule(FlightInfo info)
		{
			if(!TitleText.activeInHierarchy)
			{
				TitleText.SetActive(true);
			}
			
			if(Button.interactable)
			{
				Button.interactable = false;
			}
			InfoText.text = string.Format(FLIGHT_STATUS_FORMAT, info.FromAirportCode, info.ToAirportCode);
		}
	}
}

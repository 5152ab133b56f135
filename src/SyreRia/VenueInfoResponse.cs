/*
 * Venue details: name, contact and address strings, home page and survey URLs, and a terminal
 * string. It also holds flags for cash, gift app and e-signature, plus int print-receipt and
 * revenue-center values. Success is derived from Id alone, so a reply with every other field
 * filled still fails without an id.
 */
namespace SyreRia
{
	public class VenueInfoResponse:BaseFloResponse
	{
		private string address1;
		private string address2;
		private bool cashFlag;
		private bool giftAppActive;
		private string homepageUrl;
		private string name;
		private string nameAlt;
		private string phone;
		/// <summary>
		/// printReceipt is an int, not a bool like the other flags.
		/// </summary>
		private int printReceipt;
		private int revenueCenterID;
		private string surveyUrl;
		private string terminal;
		private bool eSignature;
		/// <summary>
		/// Id is a string here, unlike the int ids of the food replies.
		/// </summary>
		private string id;
		
		public VenueInfoResponse ()
		{
		}

		public override bool Success
		{
			get
			{
				// IsNullOrEmpty makes both a missing id (null) and an empty string count as
				// failure. Any non-empty value, even a single space, succeeds.
				return !string.IsNullOrEmpty(id);
			}
		}

		public string Address1
		{
			get
			{
				return address1;
			}

			set
			{
				address1 = value;
			}
		}

		public string Address2
		{
			get
			{
				return address2;
			}

			set
			{
				address2 = value;
			}
		}

		public bool CashFlag
		{
			get
			{
				return cashFlag;
			}

			set
			{
				cashFlag = value;
			}
		}

		public bool ESignature
		{
			get
			{
				return eSignature;
			}

			set
			{
				eSignature = value;
			}
		}

		public bool GiftAppActive
		{
			get
			{
				return giftAppActive;
			}

			set
			{
				giftAppActive = value;
			}
		}

		public string HomepageUrl
		{
			get
			{
				return homepageUrl;
			}

			set
			{
				homepageUrl = value;
			}
		}

		public string Id
		{
			get
			{
				return id;
			}

			set
			{
				id = value;
			}
		}

		public string Name
		{
			get
			{
				return name;
			}

			set
			{
				name = value;
			}
		}

		public string NameAlt
		{
			get
			{
				return nameAlt;
			}

			set
			{
				nameAlt = value;
			}
		}

		public string Phone
		{
			get
			{
				return phone;
			}

			set
			{
				phone = value;
			}
		}

		public int PrintReceipt
		{
			get
			{
				return printReceipt;
			}

			set
			{
				printReceipt = value;
			}
		}

		public int RevenueCenterID
		{
			get
			{
				return revenueCenterID;
			}

			set
			{
				revenueCenterID = value;
			}
		}

		public string SurveyUrl
		{
			get
			{
				return surveyUrl;
			}

			set
			{
				surveyUrl = value;
			}
		}

		public string Terminal
		{
			get
			{
				return terminal;
			}

			set
			{
				terminal = value;
			}
		}
	}
}

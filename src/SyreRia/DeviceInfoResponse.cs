/*
 * Device record with an id, a table number string and a table id read from JSON "table_id".
 * Success mirrors Active, so an inactive device reports failure even if its other fields are
 * filled.
 */
using Newtonsoft.Json;

namespace SyreRia
{
	public class DeviceInfoResponse:BaseFloResponse
	{
		private bool active;
		private int id;
		private string tableNumber;
		[JsonProperty("table_id")]
		private int tableId;
		
		public DeviceInfoResponse ()
		{
		}

		public override bool Success
		{
			get
			{
				return Active;
			}
		}

		public bool Active
		{
			get
			{
				return active;
			}

			set
			{
				active = value;
			}
		}

		public int Id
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

		public int TableId
		{
			get
			{
				return tableId;
			}

			set
			{
				tableId = value;
			}
		}

		public string TableNumber
		{
			get
			{
				return tableNumber;
			}

			set
			{
				tableNumber = value;
			}
		}
	}
}

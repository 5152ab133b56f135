using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SyreRia
{
	public class UrlUtil
	{
		/// <summary>"key=value&amp;..." with keys and values escaped, booleans as true/false; no leading '?'.</summary>
		public static string GetQueryString(Dictionary<string, object> query)
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in query)
			{
				if (builder.Length > 0)
				{
					builder.Append('&');
				}
				builder.Append(Uri.EscapeDataString(pair.Key));
				builder.Append('=');
				builder.Append(Uri.EscapeDataString(formatValue(pair.Value)));
			}
			return builder.ToString();
		}

		/// <summary>Adds the venue the terminal stands in (GALROREL.I.Flo.Info) to a query for the platform's pages.</summary>
		public static void ApplyFloInfo(Dictionary<string, object> query)
		{
			FloInfo info = GALROREL.I.Flo.Info;
			query["venueId"] = info.VenueId;
			query["venueName"] = info.VenueName;
			query["terminalName"] = info.TerminalName;
			query["tableNumber"] = info.TableNumber;
		}

		private static string formatValue(object value)
		{
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			return Convert.ToString(value, CultureInfo.InvariantCulture) ?? string.Empty;
		}
	}
}

using System;
using Newtonsoft.Json;

namespace SyreRia
{
	/// <summary>
	/// A point in time sent by the server as its interval since the Unix epoch in milliseconds
	/// (as <c>RewardOrder.CreatedAt</c>), read as local time.
	/// </summary>
	public class TimeIntervalConverter : JsonConverter
	{
		private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		public override bool CanConvert(Type objectType)
		{
			return objectType == typeof(DateTime);
		}

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			double milliseconds = Convert.ToDouble(reader.Value, System.Globalization.CultureInfo.InvariantCulture);
			return epoch.AddMilliseconds(milliseconds).ToLocalTime();
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue((long)(((DateTime)value).ToUniversalTime() - epoch).TotalMilliseconds);
		}
	}
}

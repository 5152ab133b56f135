/*
 * Holds one recent-win entry: an id, a name, an image string, and creation and update times, each
 * with a get/set property. The two DateTime fields carry JsonProperty, so Newtonsoft.Json includes
 * them even though they are private. TimeIntervalConverter handles their JSON form.
 */
using System;
using Newtonsoft.Json;
namespace RalviDor
{
	public class RecentWinReward
	{
		private string name;
		private string image;
		private int id;
		[JsonProperty]
		[JsonConverter(typeof(SyreRia.TimeIntervalConverter))]
		private DateTime createdAt;
		[JsonProperty]
		[JsonConverter(typeof(SyreRia.TimeIntervalConverter))]
		private DateTime updatedAt;
		

		public RecentWinReward() {}


		public string Name
		{
			get{ return name;}
			set{ name = value;}
		}

		public string Image
		{
			get{ return image;}
			set{ image = value;}
		}


		public int Id
		{
			get{ return id;}
			set{ id = value;}
		}


		public DateTime CreatedAt
		{
			get{ return createdAt;}
			set{ createdAt = value;}
		}

		public DateTime UpdatedAt
		{
			get{ return updatedAt;}
			set{ updatedAt = value;}
		}
	}
}

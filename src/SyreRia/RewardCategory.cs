/*
 * Describes a reward category on top of BaseEntity: display name, code, version, search key,
 * picture and an integer index. All six members are plain get/set pairs over private fields, so
 * the class adds no ordering or lookup of its own. The index defaults to 0.
 */
using System;
using UnityEngine;
namespace SyreRia
{
	public class RewardCategory : BaseEntity
	{
		private string 	name;
		private string 	code;
		private string 	version;
		private string	searchKey;
		private string picture;
		private int		index;


		public RewardCategory() {}


		public string Code
		{
			get 						{ return code; }
			set							{ code = value; }
		}

		public int Index
		{
			get							{ return index; }
			set							{ index = value; }
		}

		public string Name
		{
			get							{ return name; }
			set							{ name = value; }
		}

		public string SearchKey
		{
			get							{ return searchKey; }
			set							{ searchKey = value; }
		}

		public string Version
		{
			get							{ return version; }
			set							{ version = value; }
		}

		public string Picture
		{
			get							{ return picture; }
			set							{ picture = value; }
		}
	}
}

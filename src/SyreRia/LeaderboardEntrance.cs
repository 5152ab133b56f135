/*
 * Records a position on one leaderboard type; the position defaults to 0 when not set.
 */
using System;
using UnityEngine;
namespace SyreRia
{
	public class LeaderboardEntrance
	{
		private	LeaderboardType	type;
		private int				position;

		public LeaderboardEntrance() {}

		public int Position
		{
			get{ return position;}
			set{ position = value;}
		}

		public LeaderboardType Type
		{
			get{ return type;}
			set{ type = value;}
		}
	}
}

/*
 * Records one reward order: a string id, the Reward ordered, a payment status string and the
 * creation time as a raw long, with no conversion to DateTime here.
 */
using UnityEngine;
namespace SyreRia
{
	public class RewardOrder
	{
		private string id;
		private Reward reward;
		private string paymentStatus;
		private long createdAt;

		public RewardOrder() {}


		public string Id
		{
			get{ return id;}
			set{ id = value;}
		}

		public Reward Reward
		{
			get{ return reward;}
			set{ reward = value;}
		}

		public long CreatedAt
		{
			get{ return createdAt;}
			set{ createdAt = value;}
		}

		public string PaymentStatus
		{
			get{ return paymentStatus;}
			set{ paymentStatus = value;}
		}
	}
}

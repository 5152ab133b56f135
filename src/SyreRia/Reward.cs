/*
 * Describes one redeemable reward: identity, text, monetary values, category, display creatives,
 * flags and an availability window, plus fulfillment details in a nested RewardOrderFulfillment.
 * The two DateTime fields are opted into Newtonsoft.Json with JsonProperty and use
 * TimeIntervalConverter for their JSON form. The public StartsAt and EndsAt properties read and
 * write those same fields.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
namespace SyreRia
{
	public class Reward
	{
		private	int					id;
		private	string				name;
		private	string				description;
		private	float				value;
		private	float				retailValue;
		private	string				category;
		private	RewardCreatives		creatives;
		private	bool				skipEligibilityCheck;
		private bool				prizeDrawing;
		private bool				featured;
		private bool				onSitePrize;
		private	bool				promo;

		/// <summary>
		/// JsonProperty makes Newtonsoft.Json include this private field, which it skips by
		/// default. JsonConverter sends its value through TimeIntervalConverter, and the same
		/// applies to endsAt below.
		/// </summary>
		[JsonProperty]
		[JsonConverter(typeof(TimeIntervalConverter))]
		private	System.DateTime		startsAt;

		[JsonProperty]
		[JsonConverter(typeof(TimeIntervalConverter))]
		private System.DateTime		endsAt;

		private	RewardOrderFulfillment	offerFulfillment;


		public Reward() {}


		public int Id 
		{
			get 					{ return id; }
			set 					{ id = value; }
		}

		public string Name 
		{
			get 					{ return name; }
			set 					{ name = value; }
		}

		public string Description 
		{
			get 					{ return description; }
			set 					{ description = value; }
		}

		public float Value
		{
			get						{ return value; }
			// Inside the setter the bare name value is the incoming argument, so this.value is
			// needed to reach the field. In the getter above, the bare name refers to the field,
			// because a get accessor has no implicit argument.
			set						{ this.value = value; }
		}

		public float RetailValue
		{
			get						{ return retailValue; }
			set						{ retailValue = value; }
		}

		public string Category 
		{
			get						{ return category; }
			set						{ category = value; }
		}

		public bool SkipEligibilityCheck
		{
			get							{ return skipEligibilityCheck; }
			set							{ skipEligibilityCheck = value; }
		}

		public bool Featured
		{
			get							{ return featured; }
			set							{ featured = value; }
		}

		public bool OnSitePrize
		{
			get							{ return onSitePrize; }
			set							{ onSitePrize = value; }
		}

		public bool PrizeDrawing
		{
			get							{ return prizeDrawing; }
			set							{ prizeDrawing = value; }
		}

		public bool Promo
		{
			get							{ return promo; }
			set							{ promo = value; }
		}

		public	System.DateTime StartsAt
		{
			get					{ return startsAt; }
			set					{ startsAt = value; }
		}

		public System.DateTime EndsAt
		{
			get						{ return endsAt; }
			set						{ endsAt = value; }
		}

		public RewardCreatives Creatives
		{
			get						{ return creatives; }
			set						{ creatives = value; }
		}

		public RewardOrderFulfillment OfferFulfillment
		{
			get						{ return offerFulfillment; }
			set						{ offerFulfillment = value; }
		}
	}
}

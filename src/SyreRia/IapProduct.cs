/*
 * Describes a purchasable in-app product: type, value, cost, tax rate, image and item identifiers.
 * Most members are get/set pairs, but BestValue and Code are read-only.
 */
using System;

namespace SyreRia
{
	public class IapProduct
	{
		private IapProductType	type;
		private int 			value;
		private int				cost;
		private string			code;
		private string			galrorelItemId;
		private string			imageUri;
		private float			taxRate;
		private bool			bestValue;
		public IapProduct() {}


		public int Cost 
		{
			get						{ return cost; }
			set						{ cost = value; }
		}


		public string GalrorelItemId 
		{
			get						{ return galrorelItemId; }
			set						{ galrorelItemId = value; }
		}


		public float TaxRate 
		{
			get						{ return taxRate; }
			set						{ taxRate = value; }
		}

		public IapProductType Type 
		{
			get 					{ return type; }
			set 					{ type = value; }
		}

		public int Value 
		{
			get 					{ return value; }
			// In a setter the bare name value is the incoming argument, so this.value is needed to
			// reach the field.
			set 					{ this.value = value; }
		}

		public bool BestValue 
		{
			get						{ return bestValue; }
		}

		public string Code 
		{
			get						{ return code; }
		}

		public string ImageUri
		{
			get						{ return imageUri; }
			set						{ imageUri = value; }
		}
	}
}

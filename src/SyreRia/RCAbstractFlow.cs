/*
 * Base for flows that begin their sequence of popups when Start is called.
 */
using UnityEngine;

namespace SyreRia
{
	public abstract class RCAbstractFlow
	{
		protected RCAbstractFlow()
		{
		}

		public abstract void Start();
	}
}

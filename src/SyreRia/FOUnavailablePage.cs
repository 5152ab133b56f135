/*
 * Page type holding a serialized content root and no further behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOUnavailablePage : FOAbstractPage
	{
		[SerializeField]
		private Transform contentRoot;

		public void Initialize()
		{
		}

		void Start()
		{

		}
	}
}

/*
 * Page type deriving from FOAbstractPage that adds no members.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SyreRia
{
	public class FOMilesPayPage : FOAbstractPage
	{
	}
}

using System.Globalization;
using UnityEngine;

namespace SyreRia
{
	public static class TextUtils
	{
		#region Numbers

		/// <summary>1234567 as "1,234,567"; without <paramref name="round"/> up to two decimals are kept.</summary>
		public static string FormatValueWithCommas(this float value, bool round)
		{
			return value.ToString(round ? "#,0" : "#,0.##", CultureInfo.InvariantCulture);
		}

		/// <summary>12.5 as "$12.50".</summary>
		public static string FormatUSCurrency(float value)
		{
			return "$" + value.ToString("#,0.00", CultureInfo.InvariantCulture);
		}

		#endregion

		#region Rich text

		public static string TextWithColor(this string text, Color color)
		{
			return string.Format("<color=#{0:X2}{1:X2}{2:X2}>{3}</color>", toByte(color.r), toByte(color.g), toByte(color.b), text);
		}

		public static string TextWithBoldType(this string text)
		{
			return "<b>" + text + "</b>";
		}

		public static string TextWithFontSize(this string text, int size)
		{
			return "<size=" + size + ">" + text + "</size>";
		}

		#endregion

		#region Words

		/// <summary>Whether "a" or "an" goes before the word.</summary>
		public static bool isStartingWithVowel(this string text)
		{
			return !string.IsNullOrEmpty(text) && "AEIOUaeiou".IndexOf(text[0]) >= 0;
		}

		#endregion

		private static int toByte(float component)
		{
			return Mathf.RoundToInt(Mathf.Clamp01(component) * 255f);
		}
	}
}

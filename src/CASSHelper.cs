using System;

namespace Welririx.Resources
{
	internal static class CASSHelper
	{
		/// <summary>The value's text; null and DBNull give an empty string.</summary>
		public static string GetStringValue(object value)
		{
			if (value == null || value is DBNull)
				return "";

			return value.ToString();
		}
	}
}

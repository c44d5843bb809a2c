namespace Welririx.Core
{
	public static class Converter
	{
		/// <summary>
		/// An int or numeric text gives its value; null, DBNull and anything else give
		/// <see cref="NullDefault.IntDefault"/>.
		/// </summary>
		public static int CastToInt(object value)
		{
			int number;
			if (value is int)
				return (int)value;
			if (value is string && int.TryParse((string)value, out number))
				return number;

			return NullDefault.IntDefault;
		}
	}
}

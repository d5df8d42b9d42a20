using System;

public static class EnumerationExtensions
{
	/// <summary>
	/// Bitfield check enum for enums decorated with Flags Attribute
	/// </summary>
	/// <returns>Returns true if type contains value</returns>
	public static bool Has<T>(this Enum type, T value)
	{
		try
		{
			// Casting through object to int throws for any enum whose underlying type isn't int;
			// that case returns false.
			return (((int)(object)type & (int)(object)value) == (int)(object)value);
		}
		catch
		{
			return false;
		}
	}
	
	/// <summary>
	/// Typesafe check for equality for enums
	/// </summary>
	/// <returns>Returns true if type equals value</returns>
	public static bool Is<T>(this Enum type, T value)
	{
		try
		{
			// Same boxing casts as Has, so non-int enums and mismatched types return false.
			return (int)(object)type == (int)(object)value;
		}
		catch
		{
			return false;
		}
	}

	public static string ToIntString(this Enum enumeration)
	{
		return Convert.ToInt32(enumeration).ToString();
	}
}

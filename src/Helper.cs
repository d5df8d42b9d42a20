/*
 * Static helpers that turn an int into Roman numerals by greedy subtraction and split a separated
 * string into longs.
 */
using System;
using System.Globalization;

public static class Helper {
	public static readonly NumberFormatInfo numberFormatter = CultureInfo.InvariantCulture.NumberFormat;

	static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
	static readonly string[] romanDigits = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

	/// <summary>
	/// 4 gives "IV", 14 gives "XIV"; 0 gives an empty string.
	/// </summary>
	public static string IntToRoman(int number) {
		string result = string.Empty;
		for(int i = 0; i < romanValues.Length; i++) {
			// Largest value first: 14 takes X, leaving 4, then IV.
			while(number >= romanValues[i]) {
				result += romanDigits[i];
				number -= romanValues[i];
			}
		}
		return result;
	}

	public static long[] ParseStringToLongArray(string text, char separator) {
		// An empty piece, as from a trailing separator, makes long.Parse throw.
		return Array.ConvertAll(text.Split(separator), long.Parse);
	}
}

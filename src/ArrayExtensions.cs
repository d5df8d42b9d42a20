/*
 * Extension helpers for arrays that pick a random element, shuffle in place, and format one- or
 * two-dimensional arrays as brace-wrapped text.
 */
using System.Text;
using UnityEngine;

public static class ArrayExtensions
{
	public static T GetRandom<T>(this T[] array)
	{
		// An empty array yields default(T) rather than throwing.
		if (array.Length == 0)
			return default(T);

		return array[Random.Range(0, array.Length)];
	}

	public static T[] Shuffle<T>(this T[] array)
	{
		for(int i = array.Length - 1 ; i > 0 ; i--)
		{
			// The int overload of Random.Range excludes its upper bound, so j falls in 0..i-1.
			int j = Random.Range(0, i);

			T temp = array[i];
			array[i] = array[j];
			array[j] = temp;
		}

		// Returns the same array, now reordered, so calls can chain.
		return array;
	}

	public static string ToPrintableString<T>(this T[] array)
	{
		if(array.Length > 0)
		{
			StringBuilder builder = new StringBuilder();

			builder.Append('{').Append(array[0]);

			for (int i = 1; i < array.Length; i++)
			{
				builder.Append(", ").Append(array[i]);
			}

			builder.Append("}");

			return builder.ToString();
		}

		return "{}";
	}

	public static string ToPrintableString<T>(this T[][] array)
	{
		if(array.Length > 0)
		{
			StringBuilder builder = new StringBuilder();

			// Each inner array goes on its own tab-indented line, e.g. {\n\t{1, 2},\n\t{3}\n}.
			builder.Append("{\n\t").Append(array[0].ToPrintableString());

			for(int i = 1 ; i < array.Length ; i++)
			{
				builder.Append(",\n\t").Append(array[i].ToPrintableString());
			}

			builder.Append("\n}");

			return builder.ToString();
		}
		
		return "{}";
	}
}

/*
 * List helpers that remove and return an element by index or at random, and format a list as "[a,
 * b]".
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class ListExtensions
{
	public static T Pop<T>(this List<T> list, int index)
	{
		// An index at or past the end returns default(T) and leaves the list unchanged.
		if(list.Count <= index)
			return default(T);

		T returnValue = list[index];

		list.RemoveAt(index);

		return returnValue;
	}

	public static T PopRandom<T>(this List<T> list)
	{
		if (list.Count  == 0)
			return default(T);

		// Random.Range excludes Count, keeping the index valid.
		return list.Pop(Random.Range(0, list.Count));
	}

	public static string ToPrintableString<T>(this List<T> list)
	{
		if(list.Count > 0)
		{
			var builder = new StringBuilder();

			builder.Append('[').Append(list[0]);

			for (int i = 1; i < list.Count; i++)
			{
				builder.Append(", ").Append(list[i]);
			}

			builder.Append("]");

			return builder.ToString();
		}

		return "[]";
	}
}

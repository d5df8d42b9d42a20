/*
 * Reads a typed value from nested string-keyed dictionaries by a backslash-separated path such as
 * "a\b\c".
 */
using System;
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static T GetFromPath<T>(this Dictionary<string, object> dict, string path)
	{
		var pathFolders = path.Split('\\');

		object value;
		Dictionary<string, object> currentDictionary = dict;

		// Every segment but the last must name a nested dictionary, otherwise it throws.
		for(int i = 0; i < pathFolders.Length - 1; i++)
		{
			value = currentDictionary[pathFolders[i]];

			if (value is Dictionary<string, object>)
				currentDictionary = currentDictionary[pathFolders[i]] as Dictionary<string, object>;
			else
				throw new Exception("Invalid dictionary path specified");
		}

		value = currentDictionary[pathFolders[pathFolders.Length - 1]];
		// A value that is present but of another type also throws.
		if (value is T)
			return (T)value;

		throw new Exception("Requested field not found in the dictionary");
	}
}

/*
 * Fluent StringBuilder helpers that append collections with or without separators, drop the last
 * character, and empty the builder; each returns the same builder for chaining.
 */
using System.Collections.Generic;
using System.Text;

public static class StringBuilderExtensions
{
	public static StringBuilder AppendCollection(this StringBuilder builder, IEnumerable<bool> collection)
	{
		foreach(var item in collection)
		{
			// Bools are written as 1 or 0, e.g. true, false, true becomes "101".
			builder.Append(item.ToBit());
		}

		return builder;
	}

	public static StringBuilder AppendCollection<T>(this StringBuilder builder, IEnumerable<T> collection)
	{
		foreach(var item in collection)
		{
			builder.Append(item);
		}

		return builder;
	}

	public static StringBuilder AppendCollection<T>(this StringBuilder builder, IEnumerable<T> collection,
	                                                char separator)
	{
		foreach(var item in collection)
		{
			builder.Append(item).Append(separator);
		}

		// Each item was followed by a separator, so a non-empty collection removes the trailing
		// one; this check enumerates the collection a second time.
		if(collection.GetEnumerator().MoveNext())
			builder.RemoveLast();

		return builder;
	}

	public static StringBuilder RemoveLast(this StringBuilder builder)
	{
		if (builder.Length > 0)
			builder.Remove(builder.Length - 1, 1);

		return builder;
	}

	public static StringBuilder AppendMany<T>(this StringBuilder builder, char separator, 
	                                         params T[] items)
	{
		// Separators go only between items, so no trailing separator needs removing.
		if(items.Length > 0)
		{
			builder.Append(items[0]);

			if(items.Length > 1)
			{
				for(int i = 1 ; i < items.Length ; i++)
				{
					builder.Append(separator).Append(items[i]);
				}
			}
		}

		return builder;
	}

	public static StringBuilder Clear(this StringBuilder builder)
	{
		return builder.Remove(0, builder.Length);
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// Compares with the given function; the hash code is the value's own.
/// </summary>
public class GenericEqualityComparer<T> : IEqualityComparer<T> {

	private readonly Func<T, T, bool> equals;

	public GenericEqualityComparer(Func<T, T, bool> equals) {
		this.equals = equals;
	}

	public bool Equals(T x, T y) {
		return equals(x, y);
	}

	public int GetHashCode(T obj) {
		return obj.GetHashCode();
	}
}

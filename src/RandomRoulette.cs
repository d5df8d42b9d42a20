/*
 * Picks a key at random with probability proportional to its non-negative int or float weight.
 * Each constructor copies keys and weights into parallel arrays in dictionary order and rejects
 * negative weights or a non-positive total. GetRandomItem then walks the running sum until it
 * passes a roll.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomRoulette<T>
{
	bool integers;

	T[] keys;

	Dictionary<T, int> integerDictionary;
	int[] integerValues;
	int integerSum;

	Dictionary<T, float> floatDictionary;
	float[] floatValues;
	float floatSum;

	public RandomRoulette(Dictionary<T, int> dictionary)
	{
		integers = true;
		integerDictionary = dictionary;

		integerSum = 0;

		keys = new T[integerDictionary.Count];
		integerValues = new int[integerDictionary.Count];

		int i = 0;
		foreach(KeyValuePair<T, int> element in integerDictionary)
		{
			if(element.Value < 0)
				throw new UnityException("Value for key " + element.Key + " is below 0. Value: " + element.Value);

			keys[i] = element.Key;

			integerValues[i] = element.Value;
			integerSum += element.Value;

			i++;
		}

		if(integerSum <= 0)
			throw new UnityException("Sum of all values is nonpositive. Sum: " + integerSum);
	}

	public RandomRoulette(Dictionary<T, float> dictionary)
	{
		integers = false;
		floatDictionary = dictionary;

		floatSum = 0.0f;

		keys = new T[floatDictionary.Count];
		floatValues = new float[floatDictionary.Count];

		int i = 0;
		foreach(KeyValuePair<T, float> element in floatDictionary)
		{
			if(element.Value < 0.0f)
				throw new UnityException("Value for key " + element.Key + " is below 0. Value: " + element.Value);

			keys[i] = element.Key;

			floatValues[i] = element.Value;
			floatSum += element.Value;

			i++;
		}

		if(floatSum <= 0.0f)
			throw new UnityException("Sum of all values is nonpositive. Sum: " + floatSum);
	}
	
	public T GetRandomItem()
	{
		if(integers)
			return GetRandomFromIntegers();
		return GetRandomFromFloats();
	}

	T GetRandomFromIntegers()
	{
		// The int roll lies in 0..sum-1; with weights A:1 and B:3, a roll of 0 picks A and rolls
		// of 1 to 3 pick B.
		int roll = Random.Range(0, integerSum);

		int totalValue = 0;
		for(int i = 0 ; i < integerDictionary.Count ; i++)
		{
			totalValue += integerValues[i];

			// A zero weight never raises the running total, so that key is never picked.
			if(roll < totalValue)
				return keys[i];
		}

		return default(T);
	}

	T GetRandomFromFloats()
	{
		float roll = Random.Range(0.0f, floatSum);

		float totalValue = 0;
		for(int i = 0 ; i < floatDictionary.Count ; i++)
		{
			totalValue += floatValues[i];

			if(roll < totalValue)
				return keys[i];
		}

		// The float overload of Random.Range can return its maximum, which no running total
		// exceeds, so that roll is retried.
		if(roll == floatSum)
			return GetRandomFromFloats();

		return default(T);
	}
}

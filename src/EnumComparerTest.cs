/*
 * Benchmarks Dictionary writes with three key setups: plain enum keys, enum keys compared through
 * a GenericEqualityComparer built from a lambda, and int keys. Each loop of testCount writes is
 * timed with one Stopwatch and logged in milliseconds when the on-screen Test button is pressed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class EnumComparerTest : MonoBehaviour {
	
	enum SumEnum {One, Two, Three, Four, Five}

	long testCount = 10000000;

	void OnGUI() {
		if (GUI.Button(new Rect(0, 0, 100, 100), "Test")) {
			Test();
		}
	}

	void Test() {
		Dictionary<SumEnum, int> testDict1 = new Dictionary<SumEnum, int>();
		Func<SumEnum, SumEnum, bool> eqComparerFunction = (e1, e2) => {
			return e1 == e2;
		};

		Dictionary<SumEnum, int> testDict2 = new Dictionary<SumEnum, int>(new GenericEqualityComparer<SumEnum>(eqComparerFunction));
		Dictionary<int, int> testDict3 = new Dictionary<int, int>();

		Stopwatch stopwatch = new Stopwatch();
		stopwatch.Start();

		for (int i = 0; i < testCount; i++) {
			// i % 5 cycles through all five enum values, so each dictionary ends with five entries
			// and later writes only overwrite them.
			testDict1[(SumEnum)(i % 5)] = 1;
		}

		stopwatch.Stop();
		UnityEngine.Debug.Log("Enum key: " + stopwatch.ElapsedMilliseconds + " ms");
		
		// Reset clears the elapsed time, so each log line covers only its own loop.
		stopwatch.Reset();
		stopwatch.Start();

		for (int i = 0; i < testCount; i++) {
			testDict2[(SumEnum)(i % 5)] = 1;
		}

		stopwatch.Stop();
		UnityEngine.Debug.Log("Enum key with comparer: " + stopwatch.ElapsedMilliseconds + " ms");

		stopwatch.Reset();
		stopwatch.Start();
		
		for (int i = 0; i < testCount; i++) {
			testDict3[(i % 5)] = 1;
		}

		stopwatch.Stop();
		UnityEngine.Debug.Log("Int key: " + stopwatch.ElapsedMilliseconds + " ms");
	}
}

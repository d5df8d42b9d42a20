/*
 * Wraps Unity's string-based Invoke and coroutine calls so they take a delegate instead. Only the
 * delegate's method name is passed on, so the method must belong to the MonoBehaviour the call is
 * made on, and the delegate's target object is ignored. The Reinvoke variants cancel pending
 * invokes of that name before scheduling again, and RestartCoroutine stops by name before
 * starting.
 */
using System.Collections;
using UnityEngine;

public static class MonoBehExtensions
{
	public delegate void Task();
	public delegate IEnumerator CoroutineTask();

	#region Invokes

	public static void Invoke(this MonoBehaviour monoBeh, Task task, float newTime)
	{
		monoBeh.Invoke(task.Method.Name, newTime);
	}

	public static void Reinvoke(this MonoBehaviour monoBeh, Task task, float newTime)
	{
		string name = task.Method.Name;
		monoBeh.CancelInvoke(name);
		monoBeh.Invoke(name, newTime);
	}

	public static void Reinvoke(this MonoBehaviour monoBeh, string funcName, float newTime)
	{
		monoBeh.CancelInvoke(funcName);
		monoBeh.Invoke(funcName, newTime);
	}

	public static void CancelInvoke(this MonoBehaviour monoBeh, Task task)
	{
		monoBeh.CancelInvoke(task.Method.Name);
	}

	public static void InvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
	{
		monoBeh.InvokeRepeating(task.Method.Name, delay, rate);
	}

	public static void ReinvokeRepeating(this MonoBehaviour monoBeh, Task task, float delay, float rate)
	{
		string name = task.Method.Name;
		monoBeh.CancelInvoke(name);
		monoBeh.InvokeRepeating(name, delay, rate);
	}

	#endregion

	#region Coroutines

	public static void StartCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		monoBeh.StartCoroutine(task.Method.Name);
	}

	public static void StopCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		monoBeh.StopCoroutine(task.Method.Name);
	}

	/// <summary>
	/// Stops the given running routine object; a null reference is skipped.
	/// </summary>
	public static void StopCoroutineSafe(this MonoBehaviour dispatcher, IEnumerator routine)
	{
		if (routine != null)
			dispatcher.StopCoroutine(routine);
	}

	public static void RestartCoroutine(this MonoBehaviour monoBeh, string coroName)
	{
		// Stopping by name only affects coroutines that were started by name.
		monoBeh.StopCoroutine(coroName);
		monoBeh.StartCoroutine(coroName);
	}

	public static void RestartCoroutine(this MonoBehaviour monoBeh, CoroutineTask task)
	{
		monoBeh.StopCoroutine(task.Method.Name);
		monoBeh.StartCoroutine(task.Method.Name);
	}

	#endregion
}

/*
 * Contract for objects that refresh their user interface when asked.
 */
using UnityEngine;

public interface IUIUpdatable
{
	void UpdateUI();
}

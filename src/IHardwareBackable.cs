/*
 * Contract for objects that respond to the hardware back action.
 */
using UnityEngine;

public interface IHardwareBackable
{
	void HardwareBackAction();
}

/*
 * Screen ratio choices are numbered zero to three; RatioUnset follows at four.
 */
using UnityEngine;

public enum ScreenRatio 
{ 
	Ratio43, 
	Ratio32, 
	Ratio1610, 
	Ratio169, 
	RatioUnset 
}

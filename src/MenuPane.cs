/*
 * Menu panes from Home to Stage, numbered zero to eight in declaration order.
 */
using UnityEngine;

public enum MenuPane
{
	Home,
	Equipment,
	Shop,
	Achiev,
	Settings,
	Daily,
	Mode,
	Story, 
	Stage,
}

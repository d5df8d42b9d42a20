/*
 * Abstract base whose Init each item view overrides, called by panes and popups.
 */
using UnityEngine;

public abstract class DWItemView : MonoBehaviour
{
	public abstract void Init();
}

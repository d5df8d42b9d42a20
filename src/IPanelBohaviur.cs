/*
 * Contract for panels that can be shown and hidden on request.
 */
using UnityEngine;

public interface IPanelBohaviur
{
	void Show();
	void Hide();
}

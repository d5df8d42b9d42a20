/*
 * An empty sealed component with no members; it adds no behaviour of its own.
 */
using UnityEngine;

public sealed class DWBruceClothing : MonoBehaviour 
{
}

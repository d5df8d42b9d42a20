/*
 * An empty MonoBehaviour with no fields or methods to run.
 */
using UnityEngine;

public class GameGyroControl : MonoBehaviour
{
}

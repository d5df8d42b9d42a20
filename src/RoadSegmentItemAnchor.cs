/*
 * Empty marker component; RoadSegment lists these in its itemAnchors array.
 */
using UnityEngine;


public class RoadSegmentItemAnchor : MonoBehaviour
{
}

/*
 * Describes one road piece: its Type, its building, prop, spawn and item slots, and the anchor
 * where the next piece attaches.
 */
using UnityEngine;


public class RoadSegment : PoolItem
{
	public enum Type
	{
		Plain,
		Balloon,
		Bridge,
		Catwalk,
		Hole,
		Split,
		Fork,
		CornerLeft,
		Intersection,
		LeftHole,
		RightHole,
		CornerRight,
		PlainWater,
		CornerLeftWater,
		CornerRightWater
	}

	private Transform segmentTransform;

	public Type type;

	public Transform[] buildingSlotsLeft;
	public Transform[] buildingSlotsRight;
	public Transform[] propSlots;
	public Transform[] spawnableAnchors;

	public RoadSegmentItemAnchor[] itemAnchors;

	public Transform nextStraightSegmentAnchor;
	

	public BossAI boss;
	private void Start()
	{
		segmentTransform = base.transform;
	}

	public Transform GetNextSegmentAnchorStraight()
	{
		return nextStraightSegmentAnchor;
	}

	/// <summary>
	/// Virtual so subclasses can pick another anchor; by default it returns the straight anchor,
	/// which may be null.
	/// </summary>
	public virtual Transform GetNextSegmentAnchor()
	{
		return GetNextSegmentAnchorStraight();
	}

	public Transform[] GetLeftBuildingSlots()
	{
		return buildingSlotsLeft;
	}

	public Transform[] GetRightBuildingSlots()
	{
		return buildingSlotsRight;
	}



	/// <summary>
	/// Reads transform directly rather than segmentTransform, so it works before Start has run.
	/// </summary>
	public Transform SegmentTransform 
	{ 
		get
		{
			return transform;
		}
	}
}

/*
 * Lets the player pick a direction at a junction. When a collider tagged TurnTriger enters, it
 * records the turn point, hides the triggers for the other sides, and sets the linked
 * TurnRoadSegment's side, next anchors and type to match this trigger's side. Only then does it
 * tell that segment the player has entered. OnEnable turns the other-side triggers back on so a
 * reused junction starts open.
 */
using UnityEngine;




public class ChoseStreat : MonoBehaviour
{
	[SerializeField] private TurnRoadSegment turnRoadScript;
	[SerializeField] private GameObject opositTrigger;
	[SerializeField] private GameObject opositTrigerTwo;
	[SerializeField] private GameObject itTrigger;
	[SerializeField] private Transform archon;
	[SerializeField] private ChoseSide side;
	[SerializeField] private GameObject blockAfterTurn;

	public GameObject BlockAfterTurn => blockAfterTurn;
	public enum ChoseSide
	{
		RIGHT,
		LEFT,
		FRONT
	}



	private void OnEnable()
	{
		// A junction back from the pool offers every side again, not only the one taken last time.
		opositTrigger.SetActive(true);
		if(opositTrigerTwo != null) opositTrigerTwo.SetActive(true);
		// blockAfterTurn is optional; when it is set, it is hidden again on reuse.
		if(blockAfterTurn == null) return;
		blockAfterTurn.SetActive(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.tag != "TurnTriger") return;
		// Reparenting first makes the stored localPosition relative to Town.innerTown.
		turnRoadScript.midlePoint.transform.parent = Town.innerTown;
		Town.TURNING_POINT = turnRoadScript.midlePoint.transform.localPosition;
		// Hiding the other sides' triggers stops a second choice at the same junction.
		opositTrigger.gameObject.SetActive(false);
		if(opositTrigerTwo != null) opositTrigerTwo.SetActive(false);
		itTrigger.gameObject.SetActive(true);
		turnRoadScript.Side = side;

		// Each case nulls the anchors not taken; FRONT points both the straight and the right
		// anchor at archon and uses the Plain type.
		switch(side)
		{
			case ChoseSide.RIGHT:		
				turnRoadScript.nextLeftSegmentAnchor = null;	
				turnRoadScript.nextStraightSegmentAnchor = null;
				turnRoadScript.nextRightSegmentAnchor = archon;
				turnRoadScript.type = RoadSegment.Type.CornerRight;
				break;
			case ChoseSide.LEFT:
				turnRoadScript.nextRightSegmentAnchor = null;
				turnRoadScript.nextStraightSegmentAnchor = null;
				turnRoadScript.nextLeftSegmentAnchor = archon;
				turnRoadScript.type = RoadSegment.Type.CornerLeft;
				break;
			case ChoseSide.FRONT:
				turnRoadScript.nextRightSegmentAnchor = archon;
				turnRoadScript.nextLeftSegmentAnchor = null;
				turnRoadScript.nextStraightSegmentAnchor = archon;
				turnRoadScript.type = RoadSegment.Type.Plain;
				break;
		}

		turnRoadScript.PlayerEnteredSegment();
	}

}

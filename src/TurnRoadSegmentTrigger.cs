/*
 * Reports the player's contacts with one trigger volume of a road segment to the segment's
 * control, choosing the call by the volume's type. Only Inside latches, so it fires once per
 * enable. TurnPossible clears the latch and the other types never set it, so they fire on every
 * entry. Inside also hides the street's BlockAfterTurn object, and TurnThreshold shows it again.
 */
using UnityEngine;

public class TurnRoadSegmentTrigger : MonoBehaviour
{
	[SerializeField] ChoseStreat streat = null;
    public TurnRoadSegment control;
    public Type type;

    public enum Type { Inside, TurnPossible, TurnThreshold, TurnEnd };

    bool isTriggered;

    Collider thisCollider;
    
    void Start()
    {
        thisCollider = GetComponent<Collider>();
        // OnTriggerEnter needs a trigger collider, so the collider is forced into trigger mode
        // here.
        if (!thisCollider.isTrigger) thisCollider.isTrigger = true;

        isTriggered = false;
    }

    // A segment taken again from the pool is enabled again, and takes a new entry.
    void OnEnable()
    {
        isTriggered = false;
    }

    void OnTriggerEnter(Collider c)
    {
        // Only colliders tagged Player count.
        if(!c.CompareTag("Player")) {
            return;
        }

        if(isTriggered) {
            return;
        }

        switch(type) {
            case Type.Inside:
                // Inside fires once per use of the segment, so re-entering it does not call
                // PlayerEnteredSegment again.
                isTriggered = true;
                // 2014-12-16: This is quite probably a bad way to solve the issue, but I couldn't find a better one
                if(streat.BlockAfterTurn != null) streat.BlockAfterTurn.SetActive(false);

                control.PlayerEnteredSegment();
                break;
            case Type.TurnPossible:
                if(control.type == RoadSegment.Type.Intersection) {
                    control.PlayerCanTurnIntersection();
                    isTriggered = false;
                    break;
                }
                // The direction comes from the segment type: CornerLeft gives Left, CornerRight
                // gives Right, and Plain and every other type give Forward.
                control.PlayerCanTurn(GetTurnDirection(control.type));
                isTriggered = false;
                break;
            case Type.TurnThreshold:
                if(streat.BlockAfterTurn != null) streat.BlockAfterTurn.SetActive(true);
                control.PlayerReachedTurnThreshold();
                break;
            case Type.TurnEnd:
                control.PlayerHitSidewalk();
                break;
        }
    }

    Direction GetTurnDirection(RoadSegment.Type type)
    {
        switch(type) {
            case RoadSegment.Type.CornerLeft:
                return Direction.Left;
            case RoadSegment.Type.CornerRight:
                return Direction.Right;
            case RoadSegment.Type.Plain:
                return Direction.Forward;
            default:
                return Direction.Forward;
        }
    }

    /// <summary>
    /// Only the Inside volume reports leaving.
    /// </summary>
    void OnTriggerExit()
    {
        if(type == Type.Inside) {
            control.PlayerLeftSegment();
        }
    }

    void OnDrawGizmos()
    {
        // Draws TurnPossible volumes as translucent red boxes. thisCollider is set in Start, so
        // nothing is drawn before the object has started.
        if(type == Type.TurnPossible && thisCollider != null) {
            Gizmos.color = new Color(0.8f, 0.3f, 0.3f, 0.5f);
            Gizmos.DrawCube(thisCollider.bounds.center, thisCollider.bounds.size);
        }
    }
}

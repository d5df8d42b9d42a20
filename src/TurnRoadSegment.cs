/*
 * Road segment at a turn or junction, holding exit anchors for left, right and straight and a side
 * that picks which exit is used. The anchors are public and may be set to null; Start caches their
 * first values so Reset and Remove can restore them, and the query methods treat a null anchor as
 * an exit that is not there. The Player methods fire static events, one of which, EnteredEvent, is
 * the signal Town waits on before a turn.
 */
using System;
using UnityEngine;

public class TurnRoadSegment : RoadSegment {


    [SerializeField]
    public MidlePoint midlePoint;

    public static Vector3 TurningPoint = Vector3.zero;

    public Transform nextLeftSegmentAnchor;
    public Transform nextRightSegmentAnchor;
    public Transform turningPoint;

    /// <summary>
    /// Anchors as first set, cached in Start and used to restore the live ones and as fallbacks.
    /// </summary>
    Transform _cacheNextLeftSegment;
    Transform _cacheNextRightSegment;
    Transform _cacheNextFrontSegment;

    public static event EventExtensions.EventDelegate<TurnRoadSegment> EnteredEvent;
    public static event EventExtensions.EventDelegate<Direction> TurnAvailableEvent;
    public static event EventExtensions.EventDelegate TurnIntersectionAvailableEvent;
    public static event EventExtensions.EventDelegate TurnMissedEvent;
    public static event EventExtensions.EventDelegate SidewalkReachedEvent;
    public static event EventExtensions.EventDelegate FinalTurnExitedEvent;

    RoadSegment.Type _type;

    public bool shouldCleanAfterItself = false;

    void Start () {
        _cacheNextLeftSegment = this.nextLeftSegmentAnchor;
        _cacheNextRightSegment = this.nextRightSegmentAnchor;
        _cacheNextFrontSegment = this.nextStraightSegmentAnchor;

        this._type = this.type;
    }

    void OnEnable () {
    }

    /// <summary>
    /// Lets TurnMissedEvent fire once per use; only Reset clears it.
    /// </summary>
    bool hasReachedThreshold = false;
    readonly bool loggingEnabled = false;

	[SerializeField] ChoseStreat.ChoseSide side = ChoseStreat.ChoseSide.FRONT;

    public ChoseStreat.ChoseSide Side {
        get { return side; }
        set { side = value; }
    }

    // The Reset function resets the { nextLeftSegmentAnchor, nextRightSegmentAnchor and nextStraightSegmentAnchor transform } to the default starting positions.
    public override void Reset (){

        this.midlePoint.transform.parent = this.transform;
        this.nextRightSegmentAnchor = this._cacheNextRightSegment;
        this.nextLeftSegmentAnchor =  this._cacheNextLeftSegment;
        this.nextStraightSegmentAnchor = this._cacheNextFrontSegment;
        this.type = this._type;
        this.shouldCleanAfterItself = false;
        this.hasReachedThreshold = false;
    }

    public Vector3 GetTurningPointPosition  () {
        return this.turningPoint.position;
    }

    public Transform GetNextSegmentAnchorLeft () {
        return this.nextLeftSegmentAnchor;
    }
 
    public Transform GetNextSegmentAnchorRight () {
        return this.nextRightSegmentAnchor;
    }

    /// <summary>
    /// First live exit in the order straight, left, right; when all three are null, the cached exit
    /// for side is used, with FRONT as the default.
    /// </summary>
    public override Transform GetNextSegmentAnchor () {

        if (this.nextStraightSegmentAnchor != null) {
            return this.nextStraightSegmentAnchor;
        }

        if (this.nextLeftSegmentAnchor != null) {
            return this.nextLeftSegmentAnchor;
        }

        if (this.nextRightSegmentAnchor != null) {
            return this.nextRightSegmentAnchor;
        }

        switch (this.side) {

            case ChoseStreat.ChoseSide.FRONT: {
                    return this._cacheNextFrontSegment;
            }

            case ChoseStreat.ChoseSide.RIGHT: {
                    return this._cacheNextRightSegment;
            }

            case ChoseStreat.ChoseSide.LEFT: {
                    return this._cacheNextLeftSegment;
            }

            default: {
                    return this._cacheNextFrontSegment;
            }

        }
    }

    /// <summary>
    /// Unity's object test treats a destroyed anchor like null; with no live anchor the result is
    /// Vector3.zero.
    /// </summary>
    public Vector3 getNextSegmentPosition () {

        if (this.nextStraightSegmentAnchor) {
            return this.nextStraightSegmentAnchor.position;
        }

        if (this.nextLeftSegmentAnchor) {
            return this.nextLeftSegmentAnchor.position;
        }

        if (this.nextRightSegmentAnchor) {
            return this.nextRightSegmentAnchor.position;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Uses cached anchors, so earlier nulling does not affect it; any other direction, Backward
    /// included, falls back to the live straight anchor.
    /// </summary>
    public Transform GetNextSegmentAnchor (Direction direction) {

        if (direction == Direction.Left) {
            return _cacheNextLeftSegment;
        }

        if (direction == Direction.Right) {
            return _cacheNextRightSegment;
        }

        if (direction == Direction.Forward) {
            return _cacheNextFrontSegment;
        }

        return this.nextStraightSegmentAnchor;
    }

    public void NextSegmentsAnchorsIntersection () {

    }

    public bool CanGoStraight() {
		return this.nextStraightSegmentAnchor != null && this.side == ChoseStreat.ChoseSide.FRONT;
    }
    
    public bool CanTurnLeft() {
		// A turn needs the matching side and no live straight exit; CanTurnRight follows the same
		// rule.
		return this.nextLeftSegmentAnchor != null && this.side == ChoseStreat.ChoseSide.LEFT && this.nextStraightSegmentAnchor == null;
    }
    
    public bool CanTurnRight() {
		return this.nextRightSegmentAnchor != null && this.side == ChoseStreat.ChoseSide.RIGHT && this.nextStraightSegmentAnchor == null;
    }

    public bool CanWalkFront() {
        return this.nextStraightSegmentAnchor != null;
    }

    public bool CanTurn() {
        // True whenever a straight exit exists, whatever side is set.
        return CanTurnLeft() || CanTurnRight() || CanWalkFront();
    }
    
    public bool CanTurnAndStraight() {
        return CanTurn() && CanGoStraight();
    }

    public bool IsFinal() {
        // True when there is no straight exit or when side is FRONT.
        return this.nextStraightSegmentAnchor == null || this.side == ChoseStreat.ChoseSide.FRONT;
    }

    public void PlayerEnteredSegment() {
        EventExtensions.EventExtensions.Fire<TurnRoadSegment>(EnteredEvent, this);
    }
    
    public void PlayerCanTurn(Direction dir) {
        EventExtensions.EventExtensions.Fire(TurnAvailableEvent, dir);
    }

    public void PlayerCanTurnIntersection() {
        if(loggingEnabled) {
            EventExtensions.EventExtensions.Fire(TurnIntersectionAvailableEvent);
        }
    }

    public void PlayerReachedTurnThreshold() {
        // A second call before Reset does not fire the event again.
        if(!hasReachedThreshold) {
            EventExtensions.EventExtensions.Fire(TurnMissedEvent);
            hasReachedThreshold = true;
        }
    }
    
    public void PlayerHitSidewalk() {
        EventExtensions.EventExtensions.Fire(SidewalkReachedEvent);
    }
    
    public void PlayerLeftSegment() {
        // Only a segment flagged to clean up fires FinalTurnExitedEvent when the player leaves.
        if(shouldCleanAfterItself) {
            EventExtensions.EventExtensions.Fire(FinalTurnExitedEvent);
        }
    }

    /// <summary>
    /// Restores exits and type and reparents the turning point before going back to the pool;
    /// unlike Reset it leaves shouldCleanAfterItself and hasReachedThreshold as they are.
    /// </summary>
    public override void Remove () {
        this.nextRightSegmentAnchor = this._cacheNextRightSegment;
        this.nextLeftSegmentAnchor =  this._cacheNextLeftSegment;
        this.nextStraightSegmentAnchor = this._cacheNextFrontSegment;
        this.type = this._type;

        turningPoint.parent = transform;
        RoadContener.INSTANCE.Return(this);
    }
}

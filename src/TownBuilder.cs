/*
 * Lays road segments end to end, each placed at nextSegmentStart and then moving that anchor to
 * the segment's straight exit. A street is a run of straight segments ending in a final turn, or
 * in an end segment once a length-limited level reaches totalSegments. The previous street stays
 * in lastSegments until CleanupLastStreet returns it to the pool, and the spawners are told of
 * each street change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class TownBuilder : MonoBehaviour {
    [SerializeField] GameObject road;
    
    public RoadItemSpawner roadItemSpawner;
    public RoadSegmentManager roadSegmentManager;
    public ZombieSpawner zombieSpawner;
    
    Transform nextSegmentStart;

    List<RoadSegment> currentSegments = new List<RoadSegment>();
    /// <summary>
    /// Street before the current one, kept so its segments can be returned to the pool after the
    /// player has left it.
    /// </summary>
    List<RoadSegment> lastSegments;

    Town town;

    /// <summary>
    /// While true, SpawnSegment places no road items, so the first street starts empty.
    /// </summary>
    bool isFirstStreet = true;

    int segmentCount;
    
    bool emptyStreet;

    TurnRoadSegment currentFinalTurn;

    public void Init(Town town) {
        this.town = town;

        zombieSpawner.Init(town.spawnablesAnchor);
        roadItemSpawner.Init(town.spawnablesAnchor);
        roadSegmentManager.Init();
        nextSegmentStart = town.startingAnchor;
    }

    public void RunStarted() {
        zombieSpawner.RunStarted();
        roadItemSpawner.RunStarted();
    }
    
    public void BuildFirstStreet() {
        isFirstStreet = true;
        
        // Retaking already passes the first test, so only the InProgress state builds the tutorial
        // street.
        if(TutorialManager.currentState != TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking) {
            if(limitedLengthMode) {
                BuildLimitedLengthStart(town.startingAnchor);
            } else {
                BuildStreetFrom (town.startingAnchor, 1);
            }
        } else {
            BuildTutorialStreet(town.startingAnchor);
        }
        
        isFirstStreet = false;
    }

    public int totalSegments;
    int createdSegments = 0;

    public bool limitedLengthMode;

    /// <summary>
    /// The first segment counts toward totalSegments; the street built after it passes isFirst, so
    /// the freshly created lists are not rotated.
    /// </summary>
    public void BuildLimitedLengthStart (Transform anchor) {
        limitedLengthMode = true;
        createdSegments = 0;

        lastSegments = new List<RoadSegment>();
        currentSegments = new List<RoadSegment>();

        zombieSpawner.ChangeStreet();
        roadItemSpawner.ChangeStreet();

        nextSegmentStart = town.startingAnchor;
        createdSegments++;
        SpawnSegment (RoadContener.INSTANCE.GetFirst ());

        BuildLimitedLengthStreet (true);
    }


    /// <summary>
    /// Только для уровней с лимитом по длине!!!!
    /// </summary>
    public void BuildLimitedLengthStreet(bool isFirst = false) {
        // Straights left, keeping one slot back: with totalSegments 20 and 1 created, 18 remain; a
        // random length of 5 gives 5 straights and a turn, and created becomes 6.
        int remainingSegments = totalSegments - createdSegments - 1;

        segmentCount = GameParams.GetRandomStreetLength();

        if (!isFirst) {
            this.lastSegments = currentSegments;
            this.currentSegments = new List<RoadSegment> ();
            
            zombieSpawner.ChangeStreet();
            roadItemSpawner.ChangeStreet();
        }

        // A random length that would reach or pass the limit is cut down to what is left, and the
        // level's end segment follows instead of a turn.
        if (this.segmentCount < remainingSegments) {

            for (int i = 0; i < this.segmentCount; i++) {
                CreateStraightSegment ();
            }

            CreateFinalTurn ();

            // Only straights are counted; final turns are not.
            createdSegments += this.segmentCount;

        } else {

            for (int i = 0; i < remainingSegments; i++) {
                CreateStraightSegment ();
            }

            BuildLimitedLengthEnd ();

            createdSegments = this.totalSegments;

        }
    }

    public void BuildLimitedLengthEnd () {
        SpawnSegment (this.roadSegmentManager.lastSegmentPool.GetRandomItem<RoadSegment> ());
    }

    public void BuildStreetFrom(Transform anchor, int segmentCount) {
        this.nextSegmentStart = anchor;

        // Tutorial streets are followed only by an end segment.
        if(TutorialManager.currentState == TutorialState.InProgress || TutorialManager.currentState == TutorialState.Retaking) {
            BuildLimitedLengthEnd();
            return;
        }

        if(this.limitedLengthMode) {                
            BuildLimitedLengthStreet();
        } else {
            BuildStreet(segmentCount);
        }
    }

    public void BuildStreet(int segmentCount) {
        this.segmentCount = segmentCount;

        // The current street becomes the previous one and a new list starts, so the old segments
        // can be cleaned up later.
        this.lastSegments = this.currentSegments;
        this.currentSegments = new List<RoadSegment> ();
        
        zombieSpawner.ChangeStreet();
        roadItemSpawner.ChangeStreet();
        
        for(int i  = 0; i < this.segmentCount; i++) {
            CreateStraightSegment();
        }
        
        CreateFinalTurn ();
    }

    public void BuildTutorialStreet (Transform anchor) {
        this.nextSegmentStart = anchor;

        this.lastSegments = currentSegments;
        this.currentSegments = new List<RoadSegment>();
        
        zombieSpawner.ChangeStreet();
        
        SpawnSegment(this.roadSegmentManager.GetStraight());        
        SpawnSegment(this.roadSegmentManager.GetStraight());           
        SpawnSegment(this.roadSegmentManager.GetStraight());
        
        // The tutorial street always ends in a right corner.
        this.currentFinalTurn = roadSegmentManager.GetFinalTurn(RoadSegment.Type.CornerRight);
        SpawnSegment(this.currentFinalTurn);
    }


    void CreateStraightSegment() {
        SpawnSegment(RoadContener.INSTANCE.RoadSegments.Push());
    }

    void CreateFinalTurn() {
        this.currentFinalTurn = roadSegmentManager.GetFinalTurn();
        SpawnSegment(currentFinalTurn);
    }


    /// <summary>
    /// Every spawned segment joins the current street, so ClearStreet can later return it.
    /// </summary>
    void SpawnSegment(RoadSegment segment) {

        this.currentSegments.Add(segment);
        
        Transform segmentTransform = segment.SegmentTransform;

        segmentTransform.CopyPosRotFrom(this.nextSegmentStart);

        if(!emptyStreet) {
            // Items go on the segment's first spawnable anchor, and only when it has one.
            if(!isFirstStreet && segment.spawnableAnchors.Length > 0) {
                roadItemSpawner.SpawnRandom(segment.spawnableAnchors[0]);
            }
        }
        
        // The next segment starts at this one's straight exit anchor.
        this.nextSegmentStart = segment.GetNextSegmentAnchorStraight();
        town.AddSegment(segmentTransform);
    }

    public void CleanupLastStreet() {
        ClearStreet(this.lastSegments);
    }

    /// <summary>
    /// Returns each segment to the RoadContener pool and empties the list; a null list, from before
    /// any street was built, is ignored.
    /// </summary>
    void ClearStreet(List<RoadSegment> streetSegments) {
        if(streetSegments == null)
            return;
        
        foreach(RoadSegment roadSegment in streetSegments) {
            RoadContener.INSTANCE.Return(roadSegment);
        }
        
        streetSegments.Clear();
    }

    void ClearAll () {
        ClearStreet(this.lastSegments);
        ClearStreet(this.currentSegments);
        
        zombieSpawner.ClearAll();
    }

    /// <summary>
    /// Every first-street path sets nextSegmentStart from the starting anchor again, so the rebuild
    /// starts at the beginning.
    /// </summary>
    public void Reset() {
        this.ClearAll();

        BuildFirstStreet();
    }

}

/*
 * Holds the scene's pooled road pieces behind a static INSTANCE. Awake or Init builds one pool of
 * plain RoadSegment prefabs and one of TurnRoadSegment prefabs, and other code draws from them
 * through the two properties. Return sends a finished segment back to the matching pool.
 * ResetInstance clears the static so a new container can register.
 */
using System.Collections.Generic;
using UnityEngine;

public class RoadContener : MonoBehaviour
{

    
    public static RoadContener INSTANCE;

    [SerializeField] private List<RoadSegment> listRoadSegments;
    [SerializeField] private List<TurnRoadSegment> listroadSegment;
    [SerializeField] private Transform anchorFinalTurnleft;
    [SerializeField] private Transform anchorFinalRightTurn;
    [SerializeField] private Transform anchorRoadSegment;

    [SerializeField] private RoadSegment startSegemnt;

    private Pools<RoadSegment> roadSegments;
    private Pools<TurnRoadSegment> turnRoadSegments;

    private void Awake()
    {
        // Only the first container builds pools in Awake; Init rebuilds them and takes over
        // INSTANCE regardless.
        if( INSTANCE != null) return;
        
        roadSegments = new Pools<RoadSegment>(listRoadSegments,anchorRoadSegment);
        turnRoadSegments = new Pools<TurnRoadSegment>(listroadSegment,anchorFinalTurnleft);
        INSTANCE = this;

    }

    public void Init()
    {

        roadSegments = new Pools<RoadSegment>(listRoadSegments,anchorRoadSegment);
        turnRoadSegments = new Pools<TurnRoadSegment>(listroadSegment,anchorFinalTurnleft);

        INSTANCE = this; 
        

    }

    public Pools<RoadSegment> RoadSegments {get => roadSegments;}
    public Pools<TurnRoadSegment> TurnRoadSegments {get => turnRoadSegments;}


    public void Return(RoadSegment roadSegment)
    {
        if( roadSegment == null) return;
        // CancelInvoke drops any pending Invoke calls on the segment before it is reused.
        roadSegment.CancelInvoke();
        roadSegment.transform.parent = anchorRoadSegment;
        // Catwalk is checked first, so a Catwalk-typed turn segment is removed rather than reset
        // and pooled.
        if( roadSegment.type == RoadSegment.Type.Catwalk)
        {
            roadSegment.Remove();
            
        }else if( roadSegment is TurnRoadSegment) {
            var seg = roadSegment as TurnRoadSegment;
            seg.Reset();
            turnRoadSegments.Return(roadSegment as TurnRoadSegment);
        }else{
            roadSegments.Return(roadSegment);
        }
    }
     public RoadSegment GetFirst() => startSegemnt;
    public static void ResetInstance() 
    {
        if( INSTANCE != null) INSTANCE = null;
    }
}

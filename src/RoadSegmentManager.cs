using UnityEngine;

public class RoadSegmentManager : MonoBehaviour
{
	[SerializeField] private RoadContener roadContener;


	public Pool straightPool;

	public Pool firstSegmentPool;

	public Pool lastSegmentPool;

	public Pool finalTurnPool;

	public Pool straightGroundToWaterPool;

	public Pool straightWaterToGroundPool;

	public void Init(){

		straightPool.Init();
		firstSegmentPool.Init();
		lastSegmentPool.Init();
		finalTurnPool.Init();
		// Rebuilds both RoadContener pools after the Pool objects are initialised.
		roadContener.Init();
	}

	/// <summary>
	/// Plain and final-turn segments come from RoadContener's pools, a final turn of a type that
	/// finalTurnPool holds from there. The tutorial straight comes from straightPool item 1.
	/// </summary>
	public RoadSegment GetStraight()
	{
		return roadContener.RoadSegments.Push();
    }

    public RoadSegment GetTutorialStraight () { return straightPool.GetItem<RoadSegment>(1); }
    
    public RoadSegment GetSpecialStraight()
	{
		return null;
    }

	public RoadSegment GetSpecialStraight(RoadSegment.Type type)
	{
		return null;
    }

	public TurnRoadSegment GetFinalTurn()
	{
		return roadContener.TurnRoadSegments.Push();
    }

	public TurnRoadSegment GetFinalTurn(RoadSegment.Type type)
	{
		TurnRoadSegment found = null;
		for(int i = 0; i < finalTurnPool.Size; i++)
		{
			if(finalTurnPool.PeekItem<TurnRoadSegment>(i).type == type)
			{
				found = finalTurnPool.GetItem<TurnRoadSegment>(i);
				break;
			}
		}
		return found != null ? found : roadContener.TurnRoadSegments.Push();
    }
}

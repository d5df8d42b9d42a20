/*
 * Mission goals are numbered zero to five, then total-chapter goals run from 300 to 304.
 */
using UnityEngine;

public enum MissionType
{
	Distance,
	Coins,
	Points,
	Kills,
	TimeMin,
	TimeBelow,

	DistanceTotalChapter = 300,
	CoinsTotalChapter,
	PointsTotalChapter,
	KillsTotalChapter,
	TimeTotalChapter
}

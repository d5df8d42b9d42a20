using UnityEngine;

public class GameHelper : MonoBehaviour
{
	/// <summary>
	/// Two points per unit of distance plus coins times the player level, then doubled: 100
	/// distance, 10 coins, level 3 gives 230, or 460 when doubled.
	/// </summary>
	public static int CalcPoints(int coins, int distance, bool doublePoints)
	{
		int points = (distance * 2) + coins * PlayerInfo.Level;
		if (doublePoints)
		{
			points *= 2;
		}
		return points;
	}


}

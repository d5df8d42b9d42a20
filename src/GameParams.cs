/*
 * Holds fixed gameplay, camera and reward tuning values as constants. The only mutable state is
 * the lane width limit, which laneWidth can lower below the constant default.
 */
using System;
using UnityEngine;

public static class GameParams
{
    public const int shadowDistanceInGame = 100;
    public const int shadowDistanceMenu = 5;
    public const float strafeMoveDelta = 2f;
    public const int startingBuildLength = 1;
    public const float turnTime = 0.25f;
    public const float _laneWidth = 3f;
    public const float moveLimit = 4f;
    public const float distanceDisplayMultiplier = 0.15f;
    public const float maxEvasionDistance = 4f;
    public const float maxStreetCompletionTime = 500f;
    public const float magnetColliderScaleFactor = 8f;
    public const int specialCoinBaseCooldown = 4;
    public const int movingObstacleBaseCooldown = 3;
    public const int outfitCount = 20;
    public const int letterMinigameCoinReward = 250;
    public const int wordMinigameCoinBaseCooldown = 10;
    public const float spinJumpInvulTime = 2f;
    public const float rocketInvulTime = 1.5f;
    public const int streetSegmentCountMin = 7;
    public const int streetSegmentCountMax = 7;
    public const int levelBoostMultiplier = 5;
    public const int maxLevel = 999;

    public const string BRUCE_WALK_TO_RUN_CAMERA_ANIM_NAME = "BruceCameraWalkToRun";
    public const string BRUCE_RUN_TO_WALK_CAMERA_ANIM_NAME = "BruceCameraRunToWalk";
    public const string BRUCE_DEATH_CAMERA_ANIM = "BruceCameraDeath";

    /// <summary>
    /// Reading returns the smaller of the stored limit and the 3 unit default, so the setter can
    /// only narrow lanes: setting 2.5 gives 2.5, setting 5 still gives 3.
    /// </summary>
    public static float laneWidth
    {
        get
        {
            return Math.Min(laneWidthLimit, _laneWidth);
        }
        set
        {
            laneWidthLimit = value;
        }
    }
    /// <summary>
    /// Unity's integer Range excludes its upper bound but returns the bound itself when both are
    /// equal, so with min and max both 7 the result is always 7.
    /// </summary>
    public static int GetRandomStreetLength()
    {
        return UnityEngine.Random.Range(streetSegmentCountMin, streetSegmentCountMax);
    }

    /// <summary>
    /// Starts equal to the constant, so laneWidth returns 3 until something sets a smaller limit.
    /// </summary>
    static float laneWidthLimit = GameParams._laneWidth;
}

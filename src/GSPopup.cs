/*
 * Base component for every popup; its one field records which kind of popup it is, chosen from the
 * Type enum below.
 */
using UnityEngine;
using UnityEngine.UI;

public class GSPopup : MonoBehaviour
{
    public Type type;

    [System.Serializable]
    public enum Type
    {
        Common = 0,
        LowEnergy = 1,
        RateUs = 2,
        LevelCompleted = 3,
        LevelTooLow = 4,
        Powerups = 5,
        Equip = 6,
        YesNo = 7,
        RunFinished = 8,
        RunTasksSummary = 9,
        Chests = 10,
        NoMoney = 11,
        LevelUp = 12,
        SpecialOffers = 13,
        /// <summary>
        /// END equals 14, one past the last real kind.
        /// </summary>
        END
    }
}

/*
 * Defines missions and keeps their shared state in statics. Each constructed mission joins
 * allMissions with progress 0; completedMissionIDs holds finished IDs and idToProgressMap holds
 * accumulated totals. UpdateProgress feeds one run's stats into a mission, AmountComplete and
 * GetProgress read them back, and SaveMissions and LoadMissions store both collections as
 * delimited SecurePrefs strings. Missions must be constructed before LoadMissions, because the
 * constructor resets that mission's progress to 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

public class DWMission
{
    private const string prefsKey = "completedMissions";
    private const string progressPrefsKey = "mProgress";

    /// <summary>
    /// Registry filled by the constructor. GetMissionByID searches it and returns null when no
    /// mission has the ID.
    /// </summary>
    private static readonly List<DWMission> allMissions = new List<DWMission>();

    public static DWMission GetMissionByID(int id)
    {
        return allMissions.Where(m=>m.missionID == id).FirstOrDefault();
    }

    private static HashSet<int> completedMissionIDs = new HashSet<int>();
    private static Dictionary<int, int> idToProgressMap = new Dictionary<int, int>();

    public static bool isMissionComplete(int id) { return completedMissionIDs.Contains(id); }
    public static bool isMissionComplete(DWMission mission) { return completedMissionIDs.Contains(mission.missionID); }

    public static void completeMission(DWMission mission) { completedMissionIDs.Add(mission.missionID); }
    public static void completeMission(int id) { completedMissionIDs.Add(id); }

    /// <summary>
    /// Replaces the completed set with the given IDs; duplicate IDs collapse into one entry.
    /// </summary>
    public static void setCompletedMissions(int[] completedIDs)
    {
        completedMissionIDs.Clear();
        completedMissionIDs.UnionWith(completedIDs);
    }

    /// <summary>
    /// Completed IDs are written as "3;7;" and progress as "3:40;7:0;", with every entry ending in
    /// ';'. Saving also refreshes the story map fog when that pane exists.
    /// </summary>
    public static void SaveMissions()
    {
        
        var sb = new StringBuilder();
        foreach (var value in completedMissionIDs)
        {
            sb.Append(value).Append(';');
        }
        SecurePrefs.SetString(prefsKey, sb.ToString());
        sb.Clear();
        
        foreach (var value in idToProgressMap)
        {
            sb.Append(value.Key).Append(':').Append(value.Value).Append(';');
        }
        SecurePrefs.SetString(progressPrefsKey, sb.ToString());

        if (DWStoryModePane.instance != null)
            DWStoryModePane.instance.RefreshMapFog();
    }

    /// <summary>
    /// Adds to the completed set without clearing it and overwrites progress per ID. Entries that
    /// fail to parse are skipped silently.
    /// </summary>
    public static void LoadMissions()
    {
        var data = SecurePrefs.GetString(prefsKey, string.Empty).Split(new[] { ';' });
        // The loop stops one short because the trailing ';' leaves an empty last entry: "3;7;"
        // splits into "3", "7" and "". An empty stored string yields a single empty entry, so
        // nothing is read.
        for (var i = 0; i < data.Length - 1; i++)
        {
            try
            {
                if (!String.IsNullOrEmpty(data[i]))
                    completedMissionIDs.Add(Int32.Parse(data[i]));
            }
            catch (Exception)
            {
            }
        }

        data = SecurePrefs.GetString(progressPrefsKey, string.Empty).Split(new[] { ';' });
        for (var i = 0; i < data.Length; i++)
        {
            if (String.IsNullOrEmpty(data[i]))
                continue;
            try
            {
                var pair = data[i].Split(new[] { ':' });
                // An entry such as "3:40" sets ID 3 to 40. An entry without ':' throws on pair[1]
                // and is skipped.
                idToProgressMap[Int32.Parse(pair[0])] = Int32.Parse(pair[1]);
            }
            catch (Exception)
            {
            }
        }
    }

    #region Mission data

    //ID=0; Time is at least X seconds
    //ID=1; Time is below X seconds
    //ID=2; Kill at least X monsters
    //ID=3; Total Kill at least X monsters
    //ID=4; Total ammount of coins
    //ID=5; Ammount of coins
    //ID=6; Distance
    //ID=7; Total distance

    #endregion

    public DWMission(int missionID, MissionType missionType, int missionValue, int descriptionIdx, int skipPrice)
    {
        this.missionID = missionID;
        this.missionType = missionType;
        this.missionValue = missionValue;
        // The description text for the mission type is formatted with missionValue as {0}.
        this.description = string.Format(GetMissionDescriptionByType(missionType), missionValue); 
        this.progressText = GetMissionProgressByType(missionType);
        this.skipPrice = skipPrice;
        // Resets this ID's progress to 0, so a mission constructed after LoadMissions discards its
        // loaded progress.
        idToProgressMap[this.missionID] = 0;

        allMissions.Add(this);
    }


    public readonly int missionID;
    public readonly MissionType missionType;
    public readonly int missionValue;
    public readonly string description;
    public readonly int skipPrice;
    public readonly string progressText;

    

    public override string ToString()
    {
        return string.Format("[DWMission: missionID={0}, missionType={1}, missionValue={2}, description={3}, skipPrice={4}]", missionID, missionType, missionValue, description, skipPrice);
    }

    /// <summary>
    /// Missions are equal by ID only, and only when the other object is exactly DWMission.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }
        if (ReferenceEquals(this, obj))
        {
            return true;
        }
        if (obj.GetType() != typeof(DWMission))
        {
            return false;
        }
        var other = (DWMission)obj;
        return this.missionID == other.missionID;
    }

    public override int GetHashCode()
    {
        return this.missionID.GetHashCode();
    }

    /// <summary>
    /// Formats the type's progress text with AmountComplete as {0}.
    /// </summary>
    public string GetProgressText()
    {
        return string.Format(progressText, AmountComplete());
    }

    /// <summary>
    /// Marks the mission complete and saves at once, unlike UpdateProgress, which changes memory
    /// only until SaveMissions.
    /// </summary>
    public void SetComplete()
    {
        completedMissionIDs.Add(missionID);
        SaveMissions();
    }


    /// <summary>
    /// Single-run types complete when this run's stat reaches missionValue. TotalChapter types add
    /// the stat to the stored total, capped at missionValue, and complete at the cap. For example,
    /// with a value of 500, a stored 450 and 80 coins, min(500, 530) = 500 and the mission
    /// completes.
    /// </summary>
    public void UpdateProgress(int coins, int points, int distance, int kills, float time, bool runEnded, bool won)
    {
        switch (this.missionType)
        {
            case MissionType.Coins:
                if (coins >= this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.CoinsTotalChapter:
                idToProgressMap[missionID] = Math.Min(this.missionValue, idToProgressMap[missionID] + coins);
                if (idToProgressMap[missionID] == this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.Distance:
                if (distance >= this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.DistanceTotalChapter:
                idToProgressMap[missionID] = Math.Min(this.missionValue, idToProgressMap[missionID] + distance);
                if (idToProgressMap[missionID] == this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.Kills:
                if (kills >= this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.KillsTotalChapter:
                idToProgressMap[missionID] = Math.Min(this.missionValue, idToProgressMap[missionID] + kills);
                if (idToProgressMap[missionID] == this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.Points:
                if (points >= this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.PointsTotalChapter:
                idToProgressMap[missionID] = Math.Min(this.missionValue, idToProgressMap[missionID] + points);
                if (idToProgressMap[missionID] == this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            // Needs a finished, won run strictly under the limit.
            case MissionType.TimeBelow:
                if (runEnded && won && time < this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.TimeMin:
                if (time >= this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
            case MissionType.TimeTotalChapter:
                // The time sum is computed as a float and then truncated: a stored 12 plus 3.7 is
                // stored as 15.
                idToProgressMap[missionID] = Math.Min(this.missionValue, (int)(idToProgressMap[missionID] + time));
                if (idToProgressMap[missionID] == this.missionValue)
                {
                    completedMissionIDs.Add(this.missionID);
                }
                break;
        }
    }

    /// <summary>
    /// A completed mission reports its full value even when stored progress is lower, as with
    /// single-run types, whose progress stays 0.
    /// </summary>
    public int AmountComplete()
    {
        if (completedMissionIDs.Contains(missionID))
            return this.missionValue;
        return idToProgressMap[missionID];
    }

    /// <summary>
    /// Fraction of missionValue, so 250 of 500 gives 0.5, and 1 once the mission is complete. The
    /// indexer needs the ID to have a progress entry.
    /// </summary>
    public float GetProgress()
    {
        if (completedMissionIDs.Contains(missionID))
            return 1f;
        return (float)idToProgressMap[missionID] / this.missionValue;
    }

    /// <summary>
    /// Index into the language tables, matching the ID list in the mission data region; types
    /// without an index keep -1.
    /// </summary>
    private int GetDescriptionIndexByType(MissionType type)
    {
        int descriptionIndex = -1;

        switch (type)
        {
            case MissionType.CoinsTotalChapter:
                descriptionIndex = 4;
                break;
            case MissionType.Coins:
                descriptionIndex = 5;
                break;
            case MissionType.TimeTotalChapter:
                //NOT IN USE
                break;
            case MissionType.TimeMin:
                descriptionIndex = 0;
                break;
            case MissionType.TimeBelow:
                descriptionIndex = 1;
                break;  
            case MissionType.DistanceTotalChapter:
                descriptionIndex = 7;
                break;
            case MissionType.Distance:
                descriptionIndex = 6;
                break;
            case MissionType.PointsTotalChapter:
                //NOT IN USE
                break;
            case MissionType.Points:
                //NOT IN USE
                break;
            case MissionType.KillsTotalChapter:
                descriptionIndex = 3;
                break;
            case MissionType.Kills:
                descriptionIndex = 2;
                break;
            default:
                break;
        }

        return descriptionIndex;
    }

    private string GetMissionDescriptionByType(MissionType type)
    {
        return Lang.instance.missionDescriptions[GetDescriptionIndexByType(type)];
    }

    private string GetMissionProgressByType(MissionType type)
    {
        return Lang.instance.missionProgressTexts[GetDescriptionIndexByType(type)];
    }
}

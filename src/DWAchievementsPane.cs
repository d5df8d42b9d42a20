/*
 * Lays out the achievement views in one row each time the pane is shown. Every view is first
 * initialised, then unlocked tiers go first and the rest follow. Each group is sorted by
 * achievement type and then by tier. Slot n sits at x = 0.6 * n.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public sealed class DWAchievementsPane : DWMenuPane {
    static readonly Vector3 bias = new Vector3(0.6f, 0,0);
    public DWItemView[] achievs;

    public override void HardwareBackAction()
    {
        DWMenuController.instance.BackAction(this);
    }

    public override void Show()
    {
        base.Show();
        Setup();
    }

    void Setup()
    {
        for (int i = 0; i < achievs.Length; i++)
        {
            achievs[i].Init();
        }

        List <DWItemView> completedAchievs = achievs
            .Where(ac => Achievements.IsUnlocked((ac as DWAchievView).achievType, (ac as DWAchievView).tier))
            .OrderBy(ac => (ac as DWAchievView).achievType)
            .ThenBy(ac => (ac as DWAchievView).tier)
            .ToList();

        int index = 0;
        for (int i = 0; i < completedAchievs.Count; i++)
        {
            completedAchievs[i].transform.localPosition = (index+i) * bias;
        }

        // The other views continue after the last unlocked slot, so with 3 unlocked the first of
        // them lands at 3 * 0.6 = 1.8.
        index = completedAchievs.Count;

        // Membership in the first list decides the split, so each view is placed exactly once.
        List <DWItemView> notCompletedAchievs = achievs
            .Where(ac => !completedAchievs.Contains(ac))
            .OrderBy(ac => (ac as DWAchievView).achievType)
            .ThenBy(ac => (ac as DWAchievView).tier)
            .ToList();

        for (int i = 0; i < notCompletedAchievs.Count; i++)
        { 
            notCompletedAchievs[i].transform.localPosition = (index+i) * bias; 
        }
    }
}

/*
 * Maps a player level to a LevelReward and applies it. RewardPlayer looks the reward up in
 * GetRewardForLevel, and Reward adds its amount to the matching PlayerInfo balance or counter,
 * saves, and grants energy through DWEnergyManager when energyAmount is positive. Levels 2 to 100
 * each have their own entry, the hundreds from 200 to 900 give rising coin amounts, 999 gives
 * skulls, and every other level falls back to an alternating rule based on whether the level is
 * odd. Every entry in this table carries 10 energy.
 */
using UnityEngine;

public static class DWPlayerLevelManager
{
    public static void RewardPlayer(int level)
    {
        // GetRewardForLevel builds a new object on every path, so reward is never null here.
        LevelReward reward = GetRewardForLevel(level);

        Reward(reward);
    }

    static void Reward(LevelReward reward)
    {
        switch (reward.type)
        {
            case LevelRewardType.Coins:
                PlayerInfo.AddCoins(reward.amount);
                break;
            // Skull rewards are credited through AddDiamonds.
            case LevelRewardType.Skulls:
                PlayerInfo.AddDiamonds(reward.amount);
                break;
            // The item counters are raised directly, without going through an Add method.
            case LevelRewardType.Grenade:
                PlayerInfo.grenadeAmount += reward.amount;
                break;
            case LevelRewardType.FastReload:
                PlayerInfo.fastReloadAmount += reward.amount;
                break;
            case LevelRewardType.Defibrilator:
                PlayerInfo.defibrilatorAmount += reward.amount;
                break;
            case LevelRewardType.BulletsNormal:
                PlayerInfo.bulletsNormal += reward.amount;
                break;
            case LevelRewardType.BulletsPiercing:
                PlayerInfo.bulletsPiercing += reward.amount;
                break;
            case LevelRewardType.BulletsExplo:
                PlayerInfo.bulletsExplo += reward.amount;
                break;
            // An unknown type returns before saving, so it grants neither its amount nor its
            // energy.
            default:
                return;
        }


        // Saves once after any matched type, before energy is granted.
        PlayerInfo.Save();

        // Energy is granted only for a positive amount; every entry this class builds uses 10.
        if(reward.energyAmount >0){
                DWEnergyManager.AddEnergy(reward.energyAmount,true);
        }
    }

    public static LevelReward GetRewardForLevel(int level)
    {
       // Within 2 to 100, the table follows a ten-level rhythm: levels ending in 0 give coins,
       // levels ending in 3 give defibrillators, and levels ending in 1 or 6 (from 6 on) give
       // grenades. The other endings change reward type at various points.
       switch (level)
        {
            // Levels 0 and 1 have no entry and fall to the parity rule below, so level 1 gives
            // 1000 skulls and level 0 gives 100000 coins.
            case 2:
                return new LevelReward(LevelRewardType.BulletsNormal, 200,10);
            // Defibrillators come on every level ending in 3, rising from 2 to 20 by level 93.
            case 3:
                return new LevelReward(LevelRewardType.Defibrilator, 2,10);
            case 4:
                // Level 4 gives piercing bullets; from 14 to 94, levels ending in 4 give explosive
                // bullets instead.
                return new LevelReward(LevelRewardType.BulletsPiercing, 500,10);
            case 5:
                // Levels 5 and 15 give coins; from 25 to 95, levels ending in 5 give skulls
                // instead.
                return new LevelReward(LevelRewardType.Coins, 1000,10);
            // Grenades come every fifth level from 6 through 96, rising from 2 to 50.
            case 6:
                return new LevelReward(LevelRewardType.Grenade, 2,10);
            case 7:
                return new LevelReward(LevelRewardType.BulletsNormal, 1000,10);
            // Levels 8, 18 and 28 give skulls; from 38 to 98, levels ending in 8 give fast reloads
            // instead.
            case 8:
                return new LevelReward(LevelRewardType.Skulls, 20,10);
            case 9:
                // Levels ending in 9 alternate between normal and explosive bullets: explosive at
                // 9 and from 69 to 89, normal at 19 to 59 and at 99.
                return new LevelReward(LevelRewardType.BulletsExplo, 100,10);
            // Coins come every tenth level, growing 5000, 10000, 20000, 30000, 50000, 100000,
            // 250000, 500000, 1000000 and finally 2000000 at level 100.
            case 10:
                return new LevelReward(LevelRewardType.Coins, 5000,10);
            case 11:
                return new LevelReward(LevelRewardType.Grenade, 2,10);
            case 12:
                return new LevelReward(LevelRewardType.BulletsNormal, 1500,10);
            case 13:
                return new LevelReward(LevelRewardType.Defibrilator, 2,10);
            case 14:
                return new LevelReward(LevelRewardType.BulletsExplo, 300,10);
            case 15:
                return new LevelReward(LevelRewardType.Coins, 3000,10);
            case 16:
                return new LevelReward(LevelRewardType.Grenade, 2,10);
            case 17:
                // Levels ending in 7 give piercing bullets from 17 to 87; level 7 gives normal
                // bullets and level 97 explosive ones.
                return new LevelReward(LevelRewardType.BulletsPiercing, 1000,10);
            case 18:
                return new LevelReward(LevelRewardType.Skulls, 40,10);
            case 19:
                return new LevelReward(LevelRewardType.BulletsNormal, 2000,10);
            case 20:
                return new LevelReward(LevelRewardType.Coins, 10000,10);
            case 21:
                return new LevelReward(LevelRewardType.Grenade, 3,10);
            case 22:
                return new LevelReward(LevelRewardType.BulletsNormal, 3000,10);
            case 23:
                return new LevelReward(LevelRewardType.Defibrilator, 2,10);
            case 24:
                return new LevelReward(LevelRewardType.BulletsExplo, 500,10);
            case 25:
                return new LevelReward(LevelRewardType.Skulls, 50,10);
            case 26:
                return new LevelReward(LevelRewardType.Grenade, 3,10);
            case 27:
                return new LevelReward(LevelRewardType.BulletsPiercing, 1500,10);
            case 28:
                return new LevelReward(LevelRewardType.Skulls, 100,10);
            case 29:
                return new LevelReward(LevelRewardType.BulletsNormal, 5000,10);
            case 30:
                return new LevelReward(LevelRewardType.Coins, 20000,10);
            case 31:
                // Levels 32 to 92 ending in 2 give piercing bullets, while 2, 12 and 22 give
                // normal bullets.
                return new LevelReward(LevelRewardType.Grenade, 5,10);
            case 32:
                return new LevelReward(LevelRewardType.BulletsPiercing, 2000,10);
            case 33:
                return new LevelReward(LevelRewardType.Defibrilator, 3,10);
            case 34:
                return new LevelReward(LevelRewardType.BulletsExplo, 1000,10);
            case 35:
                return new LevelReward(LevelRewardType.Skulls, 150,10);
            case 36:
                return new LevelReward(LevelRewardType.Grenade, 5,10);
            case 37:
                return new LevelReward(LevelRewardType.BulletsPiercing, 2500,10);
            // Fast reload first appears here and then comes every ten levels, rising from 1 to 10
            // by level 98.
            case 38:
                return new LevelReward(LevelRewardType.FastReload, 1,10);
            case 39:
                return new LevelReward(LevelRewardType.BulletsNormal, 10000,10);
            case 40:
                return new LevelReward(LevelRewardType.Coins, 30000,10);
            case 41:
                return new LevelReward(LevelRewardType.Grenade, 5,10);
            case 42:
                return new LevelReward(LevelRewardType.BulletsPiercing, 3000,10);
            case 43:
                return new LevelReward(LevelRewardType.Defibrilator, 4,10);
            case 44:
                return new LevelReward(LevelRewardType.BulletsExplo, 1500,10);
            case 45:
                return new LevelReward(LevelRewardType.Skulls, 200,10);
            case 46:
                return new LevelReward(LevelRewardType.Grenade, 5,10);
            case 47:
                return new LevelReward(LevelRewardType.BulletsPiercing, 5000,10);
            case 48:
                return new LevelReward(LevelRewardType.FastReload, 2,10);
            case 49:
                return new LevelReward(LevelRewardType.BulletsNormal, 15000,10);
            case 50:
                return new LevelReward(LevelRewardType.Coins, 50000,10);
            case 51:
                return new LevelReward(LevelRewardType.Grenade, 10,10);
            case 52:
                return new LevelReward(LevelRewardType.BulletsPiercing, 6000,10);
            case 53:
                return new LevelReward(LevelRewardType.Defibrilator, 5,10);
            case 54:
                return new LevelReward(LevelRewardType.BulletsExplo, 2000,10);
            case 55:
                return new LevelReward(LevelRewardType.Skulls, 300,10);
            case 56:
                return new LevelReward(LevelRewardType.Grenade, 10,10);
            case 57:
                return new LevelReward(LevelRewardType.BulletsPiercing, 8000,10);
            case 58:
                return new LevelReward(LevelRewardType.FastReload, 2,10);
            case 59:
                return new LevelReward(LevelRewardType.BulletsNormal, 20000,10);
            case 60:
                return new LevelReward(LevelRewardType.Coins, 100000,10);
            case 61:
                return new LevelReward(LevelRewardType.Grenade, 15,10);
            case 62:
                return new LevelReward(LevelRewardType.BulletsPiercing, 10000,10);
            case 63:
                return new LevelReward(LevelRewardType.Defibrilator, 10,10);
            case 64:
                return new LevelReward(LevelRewardType.BulletsExplo, 3000,10);
            case 65:
                return new LevelReward(LevelRewardType.Skulls, 400,10);
            case 66:
                return new LevelReward(LevelRewardType.Grenade, 15,10);
            case 67:
                return new LevelReward(LevelRewardType.BulletsPiercing, 10000,10);
            case 68:
                return new LevelReward(LevelRewardType.FastReload, 3,10);
            case 69:
                return new LevelReward(LevelRewardType.BulletsExplo, 4000,10);
            case 70:
                return new LevelReward(LevelRewardType.Coins, 250000,10);
            case 71:
                return new LevelReward(LevelRewardType.Grenade, 20,10);
            case 72:
                return new LevelReward(LevelRewardType.BulletsPiercing, 10000,10);
            case 73:
                return new LevelReward(LevelRewardType.Defibrilator, 10,10);
            case 74:
                return new LevelReward(LevelRewardType.BulletsExplo, 5000,10);
            case 75:
                return new LevelReward(LevelRewardType.Skulls, 500,10);
            case 76:
                return new LevelReward(LevelRewardType.Grenade, 20,10);
            case 77:
                return new LevelReward(LevelRewardType.BulletsPiercing, 15000,10);
            case 78:
                return new LevelReward(LevelRewardType.FastReload, 4,10);
            case 79:
                return new LevelReward(LevelRewardType.BulletsExplo, 6000,10);
            case 80:
                return new LevelReward(LevelRewardType.Coins, 500000,10);
            case 81:    
                return new LevelReward(LevelRewardType.Grenade, 25,10);
            case 82:
                return new LevelReward(LevelRewardType.BulletsPiercing, 15000,10);
            case 83:
                return new LevelReward(LevelRewardType.Defibrilator, 15,10);
            case 84:
                return new LevelReward(LevelRewardType.BulletsExplo, 8000,10);
            case 85:
                return new LevelReward(LevelRewardType.Skulls, 800,10);
            case 86:
                return new LevelReward(LevelRewardType.Grenade, 25,10);
            case 87:
                return new LevelReward(LevelRewardType.BulletsPiercing, 15000,10);
            case 88:
                return new LevelReward(LevelRewardType.FastReload, 5,10);
            case 89:
                return new LevelReward(LevelRewardType.BulletsExplo, 10000,10);
            case 90:
                return new LevelReward(LevelRewardType.Coins, 1000000,10);
            case 91:
                return new LevelReward(LevelRewardType.Grenade, 30,10);
            case 92:
                return new LevelReward(LevelRewardType.BulletsPiercing, 25000,10);
            case 93:
                return new LevelReward(LevelRewardType.Defibrilator, 20,10);
            case 94:
                return new LevelReward(LevelRewardType.BulletsExplo, 15000,10);
            case 95:
                return new LevelReward(LevelRewardType.Skulls, 1000,10);
            case 96:
                return new LevelReward(LevelRewardType.Grenade, 50,10);
            case 97:
                return new LevelReward(LevelRewardType.BulletsExplo, 20000,10);
            case 98:
                return new LevelReward(LevelRewardType.FastReload, 10,10);
            case 99:
                return new LevelReward(LevelRewardType.BulletsNormal, 100000,10);
            case 100:
                return new LevelReward(LevelRewardType.Coins, 2000000,10);

            // Each hundred from 200 to 900 adds one million coins: 3000000 at 200 up to 10000000
            // at 900. Other multiples of 100, such as 1000, fall to the parity rule.
            case 200:
                return new LevelReward(LevelRewardType.Coins, 3000000,10);
            case 300:
                return new LevelReward(LevelRewardType.Coins, 4000000,10);
            case 400:
                return new LevelReward(LevelRewardType.Coins, 5000000,10);
            case 500:
                return new LevelReward(LevelRewardType.Coins, 6000000,10);
            case 600:
                return new LevelReward(LevelRewardType.Coins, 7000000,10);
            case 700:
                return new LevelReward(LevelRewardType.Coins, 8000000,10);
            case 800:
                return new LevelReward(LevelRewardType.Coins, 9000000,10);
            case 900:
                return new LevelReward(LevelRewardType.Coins, 10000000,10);

            // 999 is odd, but it is matched here before the parity rule, giving 1000000 skulls
            // instead of 1000.
            case 999:
                return new LevelReward(LevelRewardType.Skulls, 1000000,10);

            default:
                // C# remainder keeps the sign, so a negative odd level gives -1 here and gets
                // coins: 101 gives 1000 skulls, 150 gives 100000 coins, and -3 gives 100000 coins.
                if(level%2 == 1)
                {
                    return new LevelReward(LevelRewardType.Skulls, 1000,10);
                }
                else

                return new LevelReward(LevelRewardType.Coins, 100000,10);
        }
    }
}

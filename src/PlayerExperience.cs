/*
 * Player XP and level persist in PlayerPrefs. After XP is added, CalculatePlayerExperience
 * advances the level and stores the current and previous thresholds. SetHUDValue restores those
 * thresholds and refreshes the treasury display.
 */
using UnityEngine;

public static class PlayerExperience
{
    // XP is a running total; target[PL-1] is the total that ends level PL, lastTarget the one that began it.
    public static int PX
    {
        get { return PlayerPrefs.GetInt("PX", 0); }
        set { PlayerPrefs.SetInt("PX", value); }
    }

    public static int PL
    {
        get { return PlayerPrefs.GetInt("PL", 1); }
        set { PlayerPrefs.SetInt("PL", value); }
    }

    public static int Target
    {
        get { return PlayerPrefs.GetInt("Target", UpgradeManager.playerXP.target[0]); }
        set { PlayerPrefs.SetInt("Target", value); }
    }

    public static int lastTarget
    {
        get { return PlayerPrefs.GetInt("lastTarget", UpgradeManager.playerXP.initialTarget); }
        set { PlayerPrefs.SetInt("lastTarget", value); }
    }

    public static void CalculatePlayerExperience()
    {
        int[] target = UpgradeManager.playerXP.target;
        // Climbs past every threshold already reached, capped at the table length: PL 1 with PX
        // 350 and targets 100, 300, 600 ends at PL 3.
        while (PL < target.Length && PX >= target[PL - 1])
        {
            PL++;
            Global.isPlayerLevelUp = true;
        }
        // In that example, Target becomes 600 and lastTarget becomes 300.
        Target = target[PL - 1];
        lastTarget = PL > 1 ? target[PL - 2] : UpgradeManager.playerXP.initialTarget;
    }

    public static void SetHUDValue()
    {
        Target = UpgradeManager.playerXP.target[PL - 1];
        lastTarget = PL > 1 ? UpgradeManager.playerXP.target[PL - 2] : UpgradeManager.playerXP.initialTarget;
        MainMenuState.instance.UpdateTreasury();
    }
}

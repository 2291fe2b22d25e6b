/*
 * Serializable XP thresholds: cumulative per-level targets and an initial target value.
 */
using System;

[Serializable]
public class PlayerXP
{
    public int[] target;
    public int initialTarget;
}

/*
 * Per-level saved progress; a bestTime above zero marks the level as completed.
 */
using UnityEngine;

public class LevelData
{
    public int pickups;
    public int[] secretsArr;
    public int bestTime;
    public bool speedRun;
}

/*
 * Serializable set of counters plus a NoAds flag.
 */
using UnityEngine;

[System.Serializable]
public class GameStats
{
    public bool NoAds;
    public int SwishCount;
    public int ContinueCount;
    public int GamePlayCount;
    public int TotalScore;
}

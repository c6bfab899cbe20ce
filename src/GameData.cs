/*
 * Serializable holder of Star, BestScore, the current BallID and the BallIDs and BUCProgress
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class GameData
{
    public int Star;
    public int BestScore;
    public int BallID;
    public List<int> BallIDs;
    public List<int> BUCProgress;
}

/*
 * Holds ball sprites and unlock data, and advances each ball's unlock progress together with the
 * saved progress array.
 */
using System.Collections.Generic;
using UnityEngine;

public class AssetController : MonoBehaviour
{
    public static AssetController Instance { get; set; }

    public Sprite[] BallSprites;
    public List<BallData> ListBallData;

    void Awake()
    {
        Instance = this;
    }

    public void UpdateBallUC(int id, int current)
    {
        // Progress only moves forward: with saved progress 3, a value of 2 is ignored, while 3 or
        // more updates both copies.
        if (current >= DataController.Instance.Data.BUCProgress[id])
        {

            ListBallData[id].UCCurrent = current;
            DataController.Instance.Data.BUCProgress[id] = current;
        }
    }

    public void UnlockBall(int id)
    {
        UpdateBallUC(id, ListBallData[id].UCTotal);
    }
}

[System.Serializable]
public class BallData
{
    public int ID;
    public int UCTotal = 1;
    /// <summary>
    /// As a property it is not serialized by Unity, so it starts at 0 and the ball stays locked
    /// until UpdateBallUC sets it.
    /// </summary>
    public int UCCurrent { get; set; }
    public bool IsUnlocked { get { return UCCurrent >= UCTotal; } }
    public Sprite AvatarSprite;
    public UnlockConditions UnlockBy;
    public string UCDesc;
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the saved progress and statistics, or starts new ones, and saves them.
/// </summary>
public class DataController : MonoBehaviour
{
    public static DataController Instance { get; set; }

    public GameData Data { get; set; }
    public GameStats Stats { get; set; }

    public int RateCancel { get; set; }
    public bool IsRated { get; set; }

    /// <summary>
    /// AssetController must be awake first: the ball list sizes new progress and takes it back.
    /// </summary>
    void Awake()
    {
        Instance = this;

        Data = PlayerPrefs.HasKey("GameData") ? JsonUtility.FromJson<GameData>(PlayerPrefs.GetString("GameData")) : NewData();
        Stats = PlayerPrefs.HasKey("GameStats") ? JsonUtility.FromJson<GameStats>(PlayerPrefs.GetString("GameStats")) : new GameStats();

        for (int i = 0; i < AssetController.Instance.ListBallData.Count; i++)
        {
            AssetController.Instance.UpdateBallUC(i, Data.BUCProgress[i]);
        }
    }

    private GameData NewData()
    {
        // Ball 0 is owned and selected from the start.
        GameData data = new GameData();
        data.BallIDs = new List<int>() { 0 };
        data.BUCProgress = new List<int>();
        for (int i = 0; i < AssetController.Instance.ListBallData.Count; i++)
        {
            data.BUCProgress.Add(i == 0 ? AssetController.Instance.ListBallData[i].UCTotal : 0);
        }
        return data;
    }

    public void SaveData()
    {
        PlayerPrefs.SetString("GameData", JsonUtility.ToJson(Data));
    }

    public void SaveStats()
    {
        PlayerPrefs.SetString("GameStats", JsonUtility.ToJson(Stats));
    }
}

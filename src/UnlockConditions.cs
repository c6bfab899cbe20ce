/// <summary>
/// How a ball of the shop is unlocked.
/// </summary>
public enum UnlockConditions
{
    VideoReward,
    Star,
    Mission,
    DailyLogin,
    Spin
}

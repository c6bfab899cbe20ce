/// <summary>
/// The ball's state: only an Active ball hops, scores and dies.
/// </summary>
public enum PlayerState
{
    Active,
    Wait,
    Destroyed
}

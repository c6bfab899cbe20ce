/// <summary>
/// The axes a shake or a follower works on.
/// </summary>
public enum Direction
{
    Horizontal,
    Vertical,
    Both
}

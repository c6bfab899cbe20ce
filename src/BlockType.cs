/// <summary>
/// The tag a Block takes when it is set up.
/// </summary>
public enum BlockType
{
    Normal,
    Trap,
    Lock
}

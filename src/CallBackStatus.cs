/// <summary>
/// The result the native SDK reports for a video.
/// </summary>
public enum CallBackStatus
{
    SUCCEED,
    FAILURE
}

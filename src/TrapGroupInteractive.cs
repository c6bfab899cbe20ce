using UnityEngine;

/// <summary>
/// The start pose of one physics piece of a TrapGroup, restored each time the group is reused.
/// </summary>
public class TrapGroupInteractive
{
    public Vector3 LocalPosition;
    public Vector3 LocalEulerAngles;
    public Vector3 LocalScale;
    public bool IsKinematic;
}

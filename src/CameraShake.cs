/*
 * Jitters a Cinemachine camera for a timed burst: Shake sets the axis mode and a flag and
 * schedules the reset, and while the flag holds, every Body stage adds a new random position
 * correction.
 */
using Cinemachine;
using System;
using UnityEngine;
[ExecuteInEditMode]
[SaveDuringPlay]
[AddComponentMenu("")]
public class CameraShake : CinemachineExtension
{
    [Tooltip("Amplitude of the shake")]
    public float m_Range = 0.5f;

    [SerializeField]
    Direction direction;

    bool isShaking { get; set; }

    protected override void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
    {
        if(isShaking && stage == CinemachineCore.Stage.Body)
        {
            var offset = GetOffset();
            state.PositionCorrection += offset;
        }
    }

    Vector3 GetOffset()
    {
        // X and y vary only when the direction includes them; z varies in every mode, each within
        // plus or minus m_Range.
        var _x = (direction == Direction.Horizontal || direction == Direction.Both) ? UnityEngine.Random.Range(-m_Range, m_Range) : 0;
        var _y = (direction == Direction.Vertical || direction == Direction.Both) ? UnityEngine.Random.Range(-m_Range, m_Range) : 0;
        var _z = UnityEngine.Random.Range(-m_Range, m_Range);

        return new Vector3(_x, _y, _z);
    }

    public void Shake(Direction d, float duration)
    {
        direction = d;
        isShaking = true;

        // Dropping the pending reset lets a repeat call extend the shake: calls at 0s and 0.1s
        // with 0.2s end it at 0.3s.
        CancelInvoke("CancelShaking");
        Invoke("CancelShaking", duration);
    }

    void CancelShaking()
    {
        isShaking = false;
    }
}

// Stand-in for the Cinemachine package (Cinemachine): a plain follow camera, not the real camera
// rig, with the members the game's scripts call. A CinemachineBrain on the Camera's GameObject
// takes the enabled virtual camera each LateUpdate, keeps it level with its Follow target, lets the
// extensions on it adjust the result, and puts the camera there.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public static class CinemachineCore
    {
        public enum Stage
        {
            Body,
            Aim,
            Noise,
            Finalize
        }
    }

    /// <summary>Where the camera is to be, as worked out by the pipeline.</summary>
    public struct CameraState
    {
        /// <summary>The position the virtual camera asks for.</summary>
        public Vector3 RawPosition { get; set; }

        /// <summary>Added on top of RawPosition by extensions, such as a shake.</summary>
        public Vector3 PositionCorrection { get; set; }

        public Vector3 FinalPosition
        {
            get { return RawPosition + PositionCorrection; }
        }
    }

    /// <summary>Marks a component whose play-mode changes the editor keeps; it has no effect here.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SaveDuringPlayAttribute : Attribute
    {
    }

    public abstract class CinemachineVirtualCameraBase : MonoBehaviour
    {
        static readonly List<CinemachineVirtualCameraBase> enabledCameras = new List<CinemachineVirtualCameraBase>();

        static CinemachineVirtualCameraBase()
        {
            Host.Resetting += enabledCameras.Clear;
        }

        /// <summary>The most recently enabled virtual camera that is still enabled, or null.</summary>
        internal static CinemachineVirtualCameraBase Live
        {
            get { return enabledCameras.Count > 0 ? enabledCameras[enabledCameras.Count - 1] : null; }
        }

        public abstract Transform Follow { get; set; }

        void OnEnable()
        {
            enabledCameras.Remove(this);
            enabledCameras.Add(this);
        }

        void OnDisable()
        {
            enabledCameras.Remove(this);
        }
    }

    public class CinemachineVirtualCamera : CinemachineVirtualCameraBase
    {
        /// <summary>The target to keep in view; the same as Follow.</summary>
        public Transform m_Follow;

        public override Transform Follow
        {
            get { return m_Follow; }
            set { m_Follow = value; }
        }
    }

    /// <summary>The real package frames the target within dead and soft zones; here the brain's plain
    /// follow rule does the work, and this only stands as the component the game holds.</summary>
    public class CinemachineFramingTransposer : MonoBehaviour
    {
    }

    /// <summary>A component beside a virtual camera that adjusts its result at each pipeline stage.</summary>
    public abstract class CinemachineExtension : MonoBehaviour
    {
        protected abstract void PostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime);

        internal void InvokePostPipelineStageCallback(CinemachineVirtualCameraBase vcam, CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            PostPipelineStageCallback(vcam, stage, ref state, deltaTime);
        }
    }

    /// <summary>Sits on the Camera's GameObject and moves the camera to the live virtual camera.</summary>
    public class CinemachineBrain : MonoBehaviour
    {
        void LateUpdate()
        {
            CinemachineVirtualCameraBase vcam = CinemachineVirtualCameraBase.Live;
            if (vcam == null) return;

            // The plain follow rule: the virtual camera keeps its x and z and takes the target's y.
            Transform target = vcam.Follow;
            if (target != null)
            {
                Vector3 at = vcam.transform.position;
                vcam.transform.position = new Vector3(at.x, target.position.y, at.z);
            }

            var state = new CameraState { RawPosition = vcam.transform.position };
            foreach (CinemachineExtension extension in vcam.GetComponents<CinemachineExtension>())
                if (extension.enabled) extension.InvokePostPipelineStageCallback(vcam, CinemachineCore.Stage.Body, ref state, Time.deltaTime);
            transform.position = state.FinalPosition;
        }
    }
}

/*
 * Runs the camera rig as a singleton set in Awake. It sets the Cinemachine virtual camera's follow
 * target, snaps the rig to a height before following again, and passes shakes to CameraShake. It
 * also tweens a light or dark backdrop and tests vertical visibility.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using UnityStandardAssets.ImageEffects;

public class CinemachineCameraController : MonoBehaviour
{
    public static CinemachineCameraController Instance { get; set; }

    [SerializeField]
    Transform stage;
    [SerializeField]
    CameraShake camShake;
    [SerializeField]
    Blur blurEffect;
    [SerializeField]
    SpriteRenderer staticBg;
    [SerializeField]
    Camera thisCamera;
    [SerializeField]
    CinemachineVirtualCamera cinemachine;
    [SerializeField]
    CinemachineFramingTransposer cameraTransposer;
    [SerializeField]
    float camScreenY = 0.35f;

    [SerializeField]
    float camDeadZoneWidth = 1f;
    [SerializeField]
    float camDeadZoneHeight = 0.3f;
    [SerializeField]
    float camSoftZoneWidth = 2f;
    [SerializeField]
    float camSoftZoneHeight = 0.42f;


    public PlayerController target;

    private void Awake()
    {
        Instance = this;
    }

    public void StartFollowing()
    {
        FollowTarget(PlayerController.Instance.transform);
    }

    public void FollowTarget(Transform t)
    {
        cinemachine.Follow = t;
        cinemachine.m_Follow = t;
    }

    public void UnfollowTarget()
    {
        FollowTarget(null);
    }

    public void StopFollowing(Vector3 atPos, Action callback)
    {
        // Centers the rig horizontally at atPos.y, zeroes the camera's local x and y and lines the
        // virtual camera up with the rig, keeping every z, then re-follows the player through a
        // coroutine.
        transform.position = new Vector3(0, atPos.y, transform.position.z);
        thisCamera.transform.localPosition = new Vector3(0, 0, thisCamera.transform.localPosition.z);
        cinemachine.transform.position = new Vector3(transform.position.x, transform.position.y, cinemachine.transform.position.z);
        StartCoroutine(CoStartFollowing(callback));
    }

    IEnumerator CoStartFollowing(Action callback)
    {
        // Following resumes only after this frame ends, so the snapped position is what gets
        // rendered first; callback runs after that.
        yield return new WaitForEndOfFrame();
        FollowTarget(PlayerController.Instance.transform);
        if (callback != null)
            callback();
    }

    public void Shake()
    {
        camShake.Shake(Direction.Both, 0.2f);
    }

    public void DoBlur(bool on)
    {

    }

    public void DoLight(bool lighter)
    {
        // Brightening shows the backdrop before fading it in; darkening hides it only once its
        // fade-out completes, so it never vanishes mid-fade.
        if (lighter)
        {
            GlobalManager.Instance.StageCamera.DOColor(new Color(54 / 255f, 54 / 255f, 54 / 255f, 0), 0.2f);
            staticBg.gameObject.SetActive(true);
            staticBg.DOFade(1, 0.2f);
        }
        else
        {
            staticBg.DOFade(0, 0.2f).OnComplete(() => { staticBg.gameObject.SetActive(false); });
            GlobalManager.Instance.StageCamera.DOColor(new Color(20 / 255f, 20 / 255f, 20 / 255f, 0), 0.2f);
        }
    }

    public bool IsObjectOutOfView(Transform t)
    {
        // Only vertical distance counts: with a screen height of 10, anything more than 5 units
        // above or below the camera is out of view.
        return Mathf.Abs(t.position.y - thisCamera.transform.position.y) > GlobalManager.ScreenSize.y / 2f;
    }

    public Vector2 GetCameraPos(bool isLocal = true)
    {
        // The Vector3 position is converted to Vector2, so z is dropped.
        return isLocal ? thisCamera.transform.localPosition : thisCamera.transform.position;
    }
}

/*
 * Makes the camera follow and look at the ball marker when enabled.
 */
using Cinemachine;
using UnityEngine;

public class CineCamTee : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        // lateral cam
        m_vCam.Follow = BallPosition.transform;
        m_vCam.LookAt = BallPosition.transform;
    }
}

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

        Vector3 m_forward = m_golf.m_hitPos;

        Vector3 backVec = -m_forward.normalized;
        Vector3 m_pos = m_forward + backVec * 1.5f + Vector3.up * 1.0f;
    }
}

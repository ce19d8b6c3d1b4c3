/*
 * Follows and looks at the ball marker and sets the framing transposer's Z damping to 2.2, so
 * changes in depth are smoothed.
 */
using Cinemachine;
using UnityEngine;

public class CineCamStandardFollow : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        m_vCam.Follow = BallPosition.transform;
        m_vCam.LookAt = BallPosition.transform;

        transposer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
        composer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineComposer>();

        transposer.m_ZDamping = 2.2f;
    }
}

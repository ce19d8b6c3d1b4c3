/*
 * Camera that follows and looks at the ball marker. At the first bounce it tightens framing with a
 * Z damping of 2.2 and a fixed offset above and behind the ball.
 */
using Cinemachine;
using UnityEngine;

public class CineCamGoodFollow : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        // center, left, right에서 사용되는 카메라
        // lateral cam
        m_vCam.Follow = BallPosition.transform;
        m_vCam.LookAt = BallPosition.transform;
    }

    public override void FirstBound()
    {
        transposer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
        transposer.m_ZDamping = 2.2f;

        transposer.m_TrackedObjectOffset.x = 0.0f;
        transposer.m_TrackedObjectOffset.y = 1.7f;
        transposer.m_TrackedObjectOffset.z = -2.45f;
    }
}

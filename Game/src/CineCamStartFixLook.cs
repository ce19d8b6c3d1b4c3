/*
 * Puts the camera two units behind the ball along its forward direction and one unit up, aims it
 * at the ball marker, and cuts to it with no blend.
 */
using Cinemachine;
using UnityEngine;

public class CineCamStartFixLook : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        m_vCam.LookAt = BallPosition.transform;

        Transform ball = m_golf.GetBall().transform;

        Vector3 ballPos = ball.position;
        Vector3 backVec = -ball.forward * 2.0f;
        Vector3 yVec = Vector3.up;
        Vector3 newPos = ballPos + backVec + yVec;
        m_vCam.transform.position = newPos;
        m_CineBrain.m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.Cut, 0.0f);
    }
}

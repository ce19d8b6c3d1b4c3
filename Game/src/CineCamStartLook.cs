/*
 * Puts the camera 2.5 units behind the ball and 0.9 units up, cuts to it with no blend, and faces
 * it at a point 0.9 above the ball, which gives a level view.
 */
using Cinemachine;
using UnityEngine;

public class CineCamStartLook : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        Transform ball = m_golf.GetBall().transform;

        Vector3 ballPos = ball.position;
        Vector3 backVec = -ball.forward * 2.5f;
        Vector3 yVec = Vector3.up * 0.9f;
        Vector3 newPos = ballPos + backVec + yVec;
        m_vCam.transform.position = newPos;
        m_CineBrain.m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.Cut, 0.0f);

        m_vCam.transform.LookAt(ball.position + Vector3.up * 0.9f);
    }
}

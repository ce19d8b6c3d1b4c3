/*
 * Places the camera one unit from the hole along the normalized hit position and 0.7 units up,
 * then aims it at the ball marker.
 */
using Cinemachine;
using UnityEngine;

public class CineCamHoleLook : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        Vector3 holePos = m_golf.GetHole().transform.position;
        Vector3 hitDir = m_golf.m_hitPos.normalized;
        Vector3 pos = holePos + hitDir + Vector3.up * 0.7f;

        m_vCam.LookAt = BallPosition.transform;
        m_vCam.transform.position = pos;
    }
}

/*
 * Follows and looks at the ball marker and caches its framing transposer and composer on enable.
 * At the apex it hands over to the bird follow camera with a three-second ease-in-out blend.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class CineCamGoodHighFollow : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        // lateral cam
        m_vCam.Follow = BallPosition.transform;
        m_vCam.LookAt = BallPosition.transform;
        transposer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
        composer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineComposer>();
    }


    public override void FirstBound()
    {
        transposer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
    }

    public override void ApexPoint()
    {
        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_BIRD_FOLLOW, 3.0f, CinemachineBlendDefinition.Style.EaseInOut);
    }

    /// <summary>
    /// Over three seconds, moves the transposer offset toward (0, 1.7, -1.45) and the composer
    /// offset toward zero. The Lerp factor is the elapsed time, so both reach their targets once a
    /// second has passed.
    /// </summary>
    IEnumerator StartDampingPos()
    {
        float time = 0.0f;

        while(time < 3.0f)
        {
            yield return null;
            time += Time.deltaTime;

            transposer.m_TrackedObjectOffset = Vector3.Lerp(transposer.m_TrackedObjectOffset,
                new Vector3(0.0f, 1.7f, -1.45f), time);

            composer.m_TrackedObjectOffset = Vector3.Lerp(composer.m_TrackedObjectOffset,
                Vector3.zero, time);
        }
    }
}

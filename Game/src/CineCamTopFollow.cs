/*
 * Elevated side camera that starts at a random point above and beside the flight line. It follows
 * and looks at the ball marker with heavy damping, which a coroutine then lowers over about a
 * second.
 */
using System.Collections;
using Cinemachine;
using UnityEngine;

public class CineCamTopFollow : CineCamBase
{
    protected override void OnEnable()
    {
        base.OnEnable();

        m_vCam.LookAt = BallPosition.transform;
        m_vCam.Follow = BallPosition.transform;

        Vector3 hitPos = m_golf.m_hitPos;
        Vector3 stopPos = simulate_stoppingPoint;

        // Horizontal direction from the stopping point back to the hit position; it is used only
        // to find the sideways axis.
        Vector3 backVec = (hitPos - simulate_stoppingPoint);
        backVec.y = 0.0f;

        // Point 70% of the way from the hit position to the stopping point; for example, a hit at
        // the origin with a stop at (0,0,200) gives (0,0,140).
        Vector3 newDir = Vector3.Lerp(hitPos, stopPos, 0.7f);

        // Integer Random.Range excludes its max, so the height here is 5 or 6 and the side below
        // is picked from 0 or 1.
        newDir += Vector3.up * Random.Range(5, 7);

        Vector3 rightDir = Vector3.Cross(backVec.normalized, Vector3.up);

        newDir += (Random.Range(0, 2) == 0 ? rightDir : -rightDir) * Random.Range(5, 7);

        transposer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineFramingTransposer>();
        composer = m_vCam.GetComponent<CinemachineVirtualCamera>().GetCinemachineComponent<CinemachineComposer>();
        transposer.m_XDamping = 20.0f;
        transposer.m_YDamping = 20.0f;
        transposer.m_ZDamping = 20.0f;

        transposer.m_TrackedObjectOffset.x = 10.0f;
        transposer.m_TrackedObjectOffset.y = 3.0f;
        transposer.m_TrackedObjectOffset.z = -3.0f;

        composer.m_TrackedObjectOffset.x = -5.0f;

        // Drops the previous state so damping starts from the newly placed position instead of
        // carrying over from the last frame.
        m_vCam.PreviousStateIsValid = false;

        m_vCam.transform.position = newDir;
        m_vCam.transform.LookAt(BallPosition.transform);

        StartCoroutine(StartSmoothValue(1.0f));
    }

    /// <summary>
    /// Keeps the opening offsets for 0.1 s, resets them, then lowers each damping by 0.3 per frame
    /// until cur_time seconds pass; at 60 fps, one second takes 20 down to about 2.
    /// </summary>
    IEnumerator StartSmoothValue(float cur_time)
    {
        float time = cur_time;

        yield return new WaitForSeconds(0.1f);

        composer.m_TrackedObjectOffset.x = 0.0f;
        transposer.m_TrackedObjectOffset.x = 3.0f;
        transposer.m_TrackedObjectOffset.y = 3.0f;
        transposer.m_TrackedObjectOffset.z = -3.0f;

        while (time > 0.0f)
        {
            yield return null;

            time -= Time.deltaTime;

            transposer.m_XDamping -= 0.3f;
            transposer.m_YDamping -= 0.3f;
            transposer.m_ZDamping -= 0.3f;
        }

    }
}

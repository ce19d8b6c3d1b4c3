using UnityEngine;

/// <summary>
/// The "BallPositon" marker: follows the ball that the cameras look at, keeping the shot's direction
/// while bRotateApply is set.
/// </summary>
public class FollwPosition : MonoBehaviour
{
    public Transform m_target;
    public bool bRotateApply = true;
    private Vector3 m_rotation;

    public void SetRotation(Vector3 euler)
    {
        m_rotation = euler;
        bRotateApply = true;
        transform.eulerAngles = euler;
    }

    void LateUpdate()
    {
        if (m_target == null)
            return;
        transform.position = m_target.position;
        if (bRotateApply)
            transform.eulerAngles = m_rotation;
    }
}

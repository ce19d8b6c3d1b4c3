/*
 * Shared base for the shot cameras. When enabled, it finds the ball marker, the golf manager, its
 * own virtual camera and the main camera's brain. It then copies the ball's simulated flight
 * values so subclasses can place and frame the camera. Subclasses call this OnEnable first and may
 * override FirstBound and ApexPoint, which other code calls after enabling.
 */
using Cinemachine;
using UnityEngine;

public class CineCamBase : MonoBehaviour
{
    protected CinemachineVirtualCameraBase m_vCam;
    protected GameObject BallPosition;
    protected GolfMgr m_golf;

    protected float simulate_high;          // 공의 최대 높이.
    protected float simulate_htime;         // 최대 높이까지 걸린 시간.
    protected float simulate_ctime;         // carry 도착 까지 걸린 시간(바운드 포함). 
    protected float simulate_stime;         // 멈출 때 까지 걸린 시간(바운드, 구름 포함). 
    protected Vector3 simulate_stoppingPoint;   // 공이 멈추는 좌표.
    protected Vector3 simulate_carry;           // 공이 첫번째 착지하는 좌표.

    protected CinemachineBrain m_CineBrain;
    protected CinemachineFramingTransposer transposer;
    protected CinemachineComposer composer;

    // 샷 마다 가상 카메라 값을 변경하기 위해 사용
    // 자신의 스타일에 맞게 사용 하면 된다.
    protected virtual void OnEnable()
    {
        // Looked up by name on every enable; subclasses use its transform as the Follow and LookAt
        // target.
        BallPosition = GameObject.Find("BallPositon");
        m_golf = FindObjectOfType<GolfMgr>();
        m_vCam = GetComponent<CinemachineVirtualCameraBase>();
        m_CineBrain = Camera.main.GetComponent<CinemachineBrain>();

        // Snapshot of the current shot; these values stay fixed until the camera is enabled again.
        Ball ball = m_golf.GetBall();
        simulate_high = ball.simulate_high;
        simulate_htime = ball.simulate_htime;
        simulate_ctime = ball.simulate_ctime;
        simulate_stime = ball.simulate_stime;
        simulate_stoppingPoint = ball.simulate_stoppingPoint;
        simulate_carry = ball.simulate_carry;
    }

    public void BlendCam(float blend_time)
    {
        // Changes the brain's default blend, so it also applies to every later camera switch until
        // something sets it again.
        m_CineBrain.m_DefaultBlend = new CinemachineBlendDefinition(CinemachineBlendDefinition.Style.EaseInOut, blend_time);
    }

    protected virtual void Awake()
    {

    }

    // OnEnable 다음에 호출
    // Sim val set 하고 나서 FirstBound 호출 한다.
    public virtual void FirstBound()
    {

    }
    public virtual void ApexPoint()
    {

    }
}

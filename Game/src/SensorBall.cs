/*
 * Holds a Rigidbody ball still, kinematic and without gravity, until SetLandData launches it. The
 * launch adds a velocity change plus a small spin-based offset. Once the launched body goes to
 * sleep, it asks the scene's SensorPhysic to stop the ball, and ResetBall returns it to rest.
 */
using UnityEngine;

public class SensorBall : MonoBehaviour
{
    private Rigidbody rb;
    private bool m_IsMove;
    private SensorPhysic m_sp;
    void Awake()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        ResetBall();
        m_sp = Object.FindObjectOfType<SensorPhysic>();
    }
    public void ResetBall()
    {
        rb.angularVelocity = Vector3.zero;
        rb.isKinematic = true;
        rb.useGravity = false;
        rb.velocity = Vector3.zero;
        rb.freezeRotation = true;
        m_IsMove = false;
    }
    public bool BallMove
    {
        get { return m_IsMove; }
        set { m_IsMove = value; }
    }
    protected void FixedUpdate()
    {
        if (m_IsMove == false)
            return;
        // The sleep check runs only after a launch has turned gravity on, so a ball resting before
        // launch never triggers StopBall.
        if (rb.useGravity && rb.IsSleeping())
        {
            m_sp.StopBall();
        }
    }

    public void SetLandData(Vector3 s,Vector3 a)
    {
        rb.useGravity = true;
        rb.freezeRotation = false;
        rb.isKinematic = false;
        rb.AddRelativeForce(s, ForceMode.VelocityChange);
        // Spin inputs are scaled by 1/1000 into extra velocity; for example, back spin 3000 adds 3
        // along the ball's local x.
        Vector3 addSideSpin= new Vector3(a.x/1000, 0,a.z/1000);
        rb.AddRelativeForce(addSideSpin, ForceMode.VelocityChange);
        Debug.Log("SetLandData:" + s.ToString() + " -  position:" + transform.position.ToString());
        m_IsMove = true;
    }
    void OnCollisionEnter(Collision collision)
    {
    }
}

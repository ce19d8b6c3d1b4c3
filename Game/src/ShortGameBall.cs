/*
 * Short-game ball built on Ball. LookTarget freezes the rigidbody in a kinematic rest without
 * gravity, faces the ball at a target, stores the start position and a level rotation toward the
 * target, and returns a level rotation toward the hole. While m_bPhysicMove is set, Update lets
 * the horizontal and vertical axes push the ball along the main camera's right and forward.
 * Collisions add drag on rough and bunker layers, and ResetBall also tells m_golf to stop the
 * ball.
 */
using UnityEngine;

// 高尔夫小球类，继承自 Ball 基类
public class ShortGameBall : Ball
{
    // 初始化小球
    private void Start()
    {
        InitBall();
    }

    // 计算小球朝向目标的旋转
    public Quaternion LookTarget(MakeHole h, Vector3 TargetPos)
    {
        // All motion is cleared and the body is made kinematic so the ball holds still while it is
        // aimed.
        rb = GetComponent<Rigidbody>();
        rb.Sleep();
        rb.freezeRotation = true;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;

        rb.interpolation = RigidbodyInterpolation.None;
        rb.useGravity = false;
        rb.isKinematic = true;
        m_fLaunchTime = 0;
        m_fMoveCycle = 0;
        m_hole = h;
        transform.LookAt(TargetPos);
        // Zeroing Y keeps the returned rotation about the vertical axis only; a hole 3 m above the
        // ball still gives a level heading.
        Vector3 lookAtDir = h.transform.position - transform.position;
        lookAtDir.y = 0;
        Quaternion _localRotationY = Quaternion.LookRotation(lookAtDir.normalized);
        RaycastHit hit;
        int layerMask = 1 << LayerMask.NameToLayer("Ball");
        layerMask |= 1 << LayerMask.NameToLayer("Default");
        if (Physics.Raycast(transform.position, Vector3.down, out hit, layerMask))
        {
            float angle = Vector3.Angle(Vector3.up, hit.normal);
        }
        Vector3 lookPos = TargetPos - transform.position;
        lookPos.y = 0;
        Quaternion _localRotation = Quaternion.LookRotation(lookPos, Vector3.up);
        m_start_pos = transform.position;
        m_start_qua = _localRotation * Quaternion.Inverse(Quaternion.identity);
        Debug.Log("-------------------------------------------------------------");
        Debug.Log("Ball_Start   Pos:" + m_start_pos.ToString() + " Quat:" + m_start_qua.ToString());
        return _localRotationY;
    }

    // 重置小球
    public override void ResetBall()
    {
        base.ResetBall();
        m_golf.StopBall();
    }

    // 每帧更新小球状态
    private void Update()
    {
        if (m_bPhysicMove)
        {
            EditHitBall();
        }
    }

    // 碰撞时的逻辑
    protected override void OnCollisionStay(Collision collision)
    {
        base.OnCollisionStay(collision);
        // Extra drag applies only once m_fLaunchTime reaches 2, or on cloned balls whose names
        // contain Clone.
        if (m_fLaunchTime >= 2 || transform.name.Contains("Clone"))
        {
            if (collision.gameObject.layer == LayerMask.NameToLayer("Rough"))
            {
                // Speed is the sum of absolute components; for example, velocity (0.1, 0, -0.1)
                // sums to 0.2 and passes the 0.25 rough limit. On rough, drag grows by 10 per
                // second of contact; in a bunker, it grows by 10 on every contact callback while
                // the sum stays at or below 5.
                if (Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y) + Mathf.Abs(rb.velocity.z) <= 0.25f)
                {
                    rb.drag += Time.deltaTime * 10;
                }
            }
            else if (collision.gameObject.layer == LayerMask.NameToLayer("Bunker"))
            {
                if (Mathf.Abs(rb.velocity.x) + Mathf.Abs(rb.velocity.y) + Mathf.Abs(rb.velocity.z) <= 5f)
                {
                    rb.drag += 10;
                }
            }
        }
    }

    // 编辑小球的方法
    protected void EditHitBall()
    {
        float A = Input.GetAxis("Horizontal");
        float W = Input.GetAxis("Vertical");
        Vector3 dir_right = Camera.main.transform.TransformDirection(Vector3.right);
        Vector3 dir_forward = Camera.main.transform.TransformDirection(Vector3.forward);

        // Axis input in -1..1 is divided by 7, so full input applies a continuous force of about
        // 0.14 along each camera direction.
        rb.AddForce(dir_right * A / 7, ForceMode.Force);
        rb.AddForce(dir_forward * W / 7, ForceMode.Force);
    }
}

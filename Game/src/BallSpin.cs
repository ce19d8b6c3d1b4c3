/*
 * Spins a ball model by small rotations each frame and turns an optional arrow to show the ratio
 * of side spin to back spin. SetSpin sets the spin speeds, stops any running return animation and
 * rotates the arrow. Update applies those speeds every frame. ResetSpin zeroes the speeds, hides
 * the arrow and starts a coroutine that eases the ball back to the rotation captured in Start, so
 * Start must run first.
 */
using System.Collections;
using UnityEngine;

// 球自转控制类，用于演示球的旋转效果
public class BallSpin : MonoBehaviour
{
    // X轴旋转速度
    public float speed_x;
    // Y轴旋转速度（侧旋）
    public float speed_y;
    // Z轴旋转速度（背旋）
    public float speed_z;
    // 平滑恢复过渡时间
    public float m_SmoothTime = 1;
    // 旋转方向指示箭头
    public Transform m_arrow;

    // 初始旋转角度
    Quaternion m_InitQ;
    // 平滑恢复协程
    Coroutine m_SmoothCoroutine;

    // 初始化保存初始旋转
    void Start()
    {
        m_InitQ = transform.rotation;
    }

    // 每帧更新旋转
    void Update()
    {
        // Speeds are in degrees per second: speed_z turns the ball about X and speed_y about Y.
        // The step is premultiplied, so it acts in world axes rather than the ball's local axes.
        Quaternion endQua = Quaternion.Euler(speed_z * Time.deltaTime, speed_y * Time.deltaTime, 0);
        transform.rotation = endQua * transform.rotation;
    }

    // 设置球自转速度
    public void SetSpin(float side, float back)
    {
        // A zero is replaced by 1, so neither side/back nor back/side below divides by zero; for
        // example, SetSpin(0, 3000) treats side as 1.
        if (side == 0)
            side = 1;
        if (back == 0)
            back = 1;

        float speed_awaya = side / (side + back);
        float speed_toward = back / (side + back);
        // Dividing by 10 gives degrees per second; for example, back spin 3000 gives speed_z 300.
        speed_z = back / 10;
        speed_y = side / 10;
        if (m_SmoothCoroutine != null)
            StopCoroutine(m_SmoothCoroutine);
        // 没有方向箭头时直接退出
        if (m_arrow == null)
            return;
        m_arrow.gameObject.SetActive(true);
        float B = 0;

        float A = 0;

        //根据侧旋背旋比来决定A、B的计算情况
        if (Mathf.Abs(side) >= Mathf.Abs(back))
        {
            // Example: with side 2000 and back 1000, B is -90, A is 45 / 2 * -1 = -22.5, so the
            // arrow's Z angle is -112.5.
            B = side < 0 ? 90 : -90;
            A = side / back;
            A = 45 / A * -1;
        }
        else
        {
            // Example: with side 1000 and back 3000, A is 180, B is 45 / 3 = 15, so the arrow's Z
            // angle is 195.
            A = back > 0 ? 180 : 0;
            B = back / side;
            B = 45 / B;
        }
        m_arrow.localEulerAngles = new Vector3(0, 15, A + B);
    }

    // 重置自转
    public void ResetSpin()
    {
        speed_z = 0;
        speed_y = 0;
        if (m_arrow != null)
        {
            m_arrow.gameObject.SetActive(false);
            m_arrow.localEulerAngles = Vector3.zero;
        }
        m_SmoothCoroutine = StartCoroutine(SmoothSpinInit());
    }

    // 平滑恢复到初始旋转的协程
    IEnumerator SmoothSpinInit()
    {
        float time = 0;
        while (true)
        {
            // time rises by m_SmoothTime per second, so with the default of 1 it reaches the
            // target in about a second. Each Lerp starts from the current rotation, so the motion
            // closes in quickly at first and ends exactly on m_InitQ once time reaches 1.
            time += m_SmoothTime * Time.deltaTime;
            transform.rotation = Quaternion.Lerp(transform.rotation, m_InitQ, time);
            if (time >= 1)
                break;
            yield return null;
        }
    }
}

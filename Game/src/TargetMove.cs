/*
 * When the object wakes, places the target field at a fixed Z distance while keeping its X and Y;
 * the input hook called each frame is empty.
 */
using UnityEngine;
using UnityEngine.UI;

// 目标移动控制脚本，用于练习区域目标的动态调整
public class TargetMove : MonoBehaviour
{
    // 目标UI界面引用
    public UI_DrivingRange m_ui;
    // 目标场地对象
    public GameObject m_TargetFeild;
    // 距离文本显示
    public Text m_dist;
    // 目标初始位置
    private Vector3 m_Pos;
    // 当前目标值
    private int m_iValue;
    // 目标与原点的距离
    float m_fDistance = 50;
    // UI值记录
    float uiValue = -64;

    // 初始化目标位置
    void Awake()
    {
        m_Pos = m_TargetFeild.transform.position;
        // With m_fDistance at 50, a field at (3, 0, 10) moves to (3, 0, 50).
        m_TargetFeild.transform.position = new Vector3(m_Pos.x, m_Pos.y, m_fDistance);
    }

    // 每帧更新处理
    void Update()
    {
        EditHitBall();
    }

    // 目标输入处理
    protected void EditHitBall()
    {
    }
}

/*
 * Keeps a UI element on the screen position where the main camera sees a world target. It moves
 * once when enabled and again every physics step, unless bFixed holds it in place. space_canvas
 * chooses between setting the RectTransform's anchoredPosition and setting the transform position.
 */
using UnityEngine;
using UnityEngine.UI;

// UI位置跟随目标物体脚本
public class CanvasOnTarget : MonoBehaviour
{
    // 跟随目标物体Transform
    public Transform m_target;
    // 是否使用空间画布转换
    public bool space_canvas;
    // 固定位置标志
    public bool bFixed;

    // 激活时初始化位置
    private void OnEnable()
    {
        if (m_target != null)
            MoveTargetPosition();
    }

    // 物理帧更新
    void FixedUpdate()
    {
        // When no target is set, the object's name is logged every physics step and nothing moves.
        if (m_target == null)
        {
            Debug.LogError(name);
            return;
        }
        if (!bFixed)
            MoveTargetPosition();
    }

    // 移动UI位置到目标物体位置
    private void MoveTargetPosition()
    {
        if (space_canvas)
            GetComponent<RectTransform>().anchoredPosition = RectTransformUtility.WorldToScreenPoint(Camera.main, m_target.position);
        else
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(m_target.position);
            transform.position = pos;
        }
    }
}

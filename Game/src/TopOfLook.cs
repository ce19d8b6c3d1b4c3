/*
 * Copies the rotation of target t onto this object in LateUpdate, after the frame's Update calls
 * have moved the target.
 */
using UnityEngine;

// 自由视角控制类，使摄像机跟随小球旋转
public class TopOfLook : MonoBehaviour
{
    // 被跟随的目标对象
    public Transform t;

    // 每帧更新
    void Update()
    {
    }

    // 晚于Update执行，确保摄像机跟随目标旋转
    private void LateUpdate()
    {
        transform.rotation = t.rotation;
    }
}

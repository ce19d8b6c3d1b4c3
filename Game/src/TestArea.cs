/*
 * Animates a highlight area through a UI Image's material. On enable it sets the shader area to
 * cover the whole image. A coroutine then moves the center from (0, 0) and shrinks the size from
 * (1, 1) to the fixed center and size over about half a second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 测试区域特效控制脚本
public class TestArea : MonoBehaviour
{
    // 区域特效材质
    Material material;
    // 特效中心位置
    Vector2 center = new Vector2(0.42f, 0.48f);
    // 特效区域大小
    Vector2 size = new Vector2(0.27f, 0.17f);

    // 激活时初始化材质并启动动画
    private void OnEnable()
    {
        material = GetComponent<UnityEngine.UI.Image>().material;
        material.SetVector("_AreaCenter", new Vector4(0, 0, 0, 0));
        material.SetVector("_AreaSize", new Vector4(1, 1, 0, 0));
        StartCoroutine(StartGuidArea());
    }

    // 区域特效动画协程
    IEnumerator StartGuidArea()
    {
        float time = 0;
        do
        {
            yield return null;
            // time rises by 2 per second, so at 0.25 s the center is halfway, at (0.21, 0.24). The
            // pass where time first exceeds 1 still runs, and Lerp clamps it to the final values.
            time += Time.deltaTime * 2;
            Vector2 c = Vector2.Lerp(Vector2.zero, center, time);
            Vector2 s = Vector2.Lerp(Vector2.one, size, time);
            material.SetVector("_AreaCenter", new Vector4(c.x, c.y, 0, 0));
            material.SetVector("_AreaSize", new Vector4(s.x, s.y, 0, 0));
        } while (time <= 1);
    }

    // 每帧更新（未使用）
    void Update()
    {
    }
}

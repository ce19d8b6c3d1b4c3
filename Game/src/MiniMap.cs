/*
 * Turns a click on a RawImage minimap into a world raycast from miniMapCam. OnPointerClick maps
 * the press position into the image rect, scales it to texture pixels and then to 0..1
 * coordinates. CastRayToWorld multiplies those by the camera's pixel size, casts a ray and logs
 * the hit point.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// 小地图交互类
public class MiniMap : MonoBehaviour, IPointerClickHandler
{
    // 小地图相机
    public Camera miniMapCam;

    // 初始化
    void Start()
    {

    }

    // 每帧更新
    void Update()
    {

    }

    // 处理点击事件
    public void OnPointerClick(PointerEventData eventData)
    {
        Vector2 localClick = Vector2.zero;
        // 将屏幕坐标转换为UI坐标
        bool ret = RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RawImage>().rectTransform,
         eventData.pressPosition, eventData.pressEventCamera, out localClick);
        // The click is handled only when the press position projects onto the image's plane.
        if (true == ret)
        {
            // 获取RawImage组件可用于显示的区域，可将该Texture理解为显示合成后的渲染纹理
            Texture tex = GetComponent<RawImage>().texture;
            Rect r = GetComponent<RawImage>().rectTransform.rect;
            // 当鼠标点击到UI上的位置时，clamp函数保障返回该位置在UI显示区域X方向上的值，并乘以实际渲染纹理的宽度
            float px = Mathf.Clamp(0, ((localClick.x - r.x) * tex.width / r.width), tex.width);
            // 获取鼠标点击UI位置在UI可用于显示的使用区域Y方向上的百分比，并乘以实际渲染纹理的高度
            float py = Mathf.Clamp(0, ((localClick.y - r.y) * tex.height / r.height), tex.height);
            // 转换Texture坐标为UV坐标
            float centerX = px / tex.width;
            float centerY = py / tex.height;
            localClick = new Vector2(centerX, centerY);
            CastRayToWorld(localClick);
        }
    }

    // 将UI坐标转换为世界空间射线
    private void CastRayToWorld(Vector2 vec)
    {
        Ray ray;
        RaycastHit hit;
        // Example: vec (0.25, 0.5) on an 800x600 camera casts the ray through screen pixel (200,
        // 300).
        ray = miniMapCam.ScreenPointToRay(new Vector2(vec.x * miniMapCam.pixelWidth, (vec.y) * miniMapCam.pixelHeight));
        if (Physics.Raycast(ray, out hit, Mathf.Infinity))
        {
            // 输出点击小地图命中的位置
            Debug.Log("miniMapHit: " + hit.point.ToString());
        }
    }
}

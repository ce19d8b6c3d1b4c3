/*
 * Driving range UI built on UImgr. It is a singleton that wires the club-name text, passes launch
 * calls to the base class, places landing-point markers on a render texture and shows left, center
 * and right percentages. CheckLastPoint maps a world landing position through worldCamera's
 * viewport into renderTexture pixels. It then spawns a marker under t and appends it to a list,
 * calling SetPastPoint(null) on the previous entry first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// 练习场UI类
public class DrivingUI : UImgr
{
    private static DrivingUI m_this;
    public Camera worldCamera;
    public RenderTexture renderTexture;
    public Transform t;

    // 文本类型枚举
    private enum E_TEXT : int
    {
        CLUB,   // 球杆名称
        NUM,    // 数值
    }

    // 单例实例
    public static DrivingUI Instance
    {
        get
        {
            // When accessed before Awake has assigned the instance, the getter falls back to
            // finding an object named DrivingUI.
            if (m_this == null)
            {
                m_this = GameObject.Find("DrivingUI").GetComponent<DrivingUI>();
            }
            return m_this;
        }
    }

    // 初始化
    protected override void Awake()
    {
        m_this = this;
        base.Awake();
        UI_Path();
    }

    // 查找UI路径
    protected override void UI_Path()
    {
        base.UI_Path();

        // The array holds only the CLUB slot, so indexing it with E_TEXT.NUM would be out of
        // range.
        m_text = new Text[1];

        m_text[(int)E_TEXT.CLUB] = transform.Find("Club/ClubBack/ClubText").GetComponent<Text>();
    }

    // 发射启动UI
    public override void Launch_UI(bool temp = true)
    {
        // The flag passed in is ignored; the base always receives true.
        base.Launch_UI(true);
    }

    // 带数据发射启动UI
    public override void Launch_UI(double[] data)
    {
        base.Launch_UI(data);
    }

    // 重写设置球杆名称方法
    public override void SetClubName(byte v, bool IsUI = true)
    {
        m_text[(int)E_TEXT.CLUB].text = m_Club_Name[v];
    }

    // 落点列表
    List<UI_LandingPoint> m_ListLandingPoint = new List<UI_LandingPoint>();

    // 检查最后一个落点
    public void CheckLastPoint(Vector3 pos)
    {
        if (worldCamera == null)
            return;
        GameObject go = Instantiate(Resources.Load("Prefab/UI/LandingPoint") as GameObject);
        go.SetActive(true);
        go.transform.parent = t;
        Vector3 screenPos = worldCamera.WorldToScreenPoint(pos);
        // Example: screen point (960, 540) on a 1920x1080 camera gives viewport (0.5, 0.5), which
        // becomes (512, 256) on a 1024x512 render texture.
        Vector2 viewPos = new Vector2(screenPos.x / worldCamera.pixelWidth,
                                      screenPos.y / worldCamera.pixelHeight);  //屏幕大小 和 worldCamera.pixelWidth  worldCamera.pixelHeight 分别代表 相机的宽和高像素的值
        Vector2 texturePos = new Vector2(viewPos.x * renderTexture.width, viewPos.y * renderTexture.height);//renderTexture.width 和 renderTexture.height 是 贴图的大小，即：RenderTexture类型的分辨率作为贴图 但是贴图不能等于 世界相机大小
        go.GetComponent<RectTransform>().anchoredPosition = texturePos; //点在 贴图上的位置即直接用 UI图片坐标赋值给 贴图 ，不需要再计算图片大小（锚点）
        UI_LandingPoint uLand = go.GetComponent<UI_LandingPoint>();
        uLand.SetDistance(UseFul.GetDistance(pos.x, pos.z));
        if (m_ListLandingPoint.Count > 0)
        {
            m_ListLandingPoint[m_ListLandingPoint.Count - 1].SetPastPoint(null);
        }
        m_ListLandingPoint.Add(uLand);
    }

    // 更新左右偏移指示到UI
    public void UpdateEverageDir(float[] everage = null)
    {
        // If the panel path is missing, nothing updates. With null input all three labels show 0%;
        // otherwise each value gets one decimal, so 12.34 shows as 12.3%.
        if (transform.Find("LandingZone/Distance_Everage/everage_left") == null)
            return;
        transform.Find("LandingZone/Distance_Everage/everage_left").GetComponent<Text>().text = everage == null ? "0%" : everage[0].ToString("N1") + "%";
        transform.Find("LandingZone/Distance_Everage/everage_center").GetComponent<Text>().text = everage == null ? "0%" : everage[1].ToString("N1") + "%";
        transform.Find("LandingZone/Distance_Everage/everage_right").GetComponent<Text>().text = everage == null ? "0%" : everage[2].ToString("N1") + "%";
    }
}

/*
 * Short-game UI built on UImgr. It is a singleton that looks up the hole flag panel, the minimap
 * and two texts, and shows the level distance and height difference from ball to hole. Awake sets
 * the instance, runs the base setup and then UI_Path, whose arrays are sized by the enums' NUM
 * entries. Launch_UI hides the hole info after the base launch, and Set_Ready clears the analyzer
 * flag when the game is in standby.
 */
using UnityEngine;
using UnityEngine.UI;

// 短杆游戏UI类
public class ShortGameUI : UImgr
{
    private static ShortGameUI m_this;

    // 对象类型枚举
    private enum E_go : int
    {
        E_hole_flag,    // 球洞旗帜
        E_MINIMAP,      // 小地图
        NUM,
    }

    // 文本类型枚举
    private enum E_text : int
    {
        E_hole_dist,    // 球洞距离
        E_hole_height,  // 球洞高度
        NUM,
    }

    // 单例实例
    public static ShortGameUI Instance
    {
        get
        {
            if (m_this == null)
            {
                // When accessed before Awake, the instance is found by the object name
                // ShotGame_UI.
                m_this = GameObject.Find("ShotGame_UI").GetComponent<ShortGameUI>();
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

        m_go = new GameObject[(int)E_go.NUM];
        m_go[(int)E_go.E_hole_flag] = transform.Find("HoleFlag").gameObject;
        m_go[(int)E_go.E_MINIMAP] = transform.Find("Minimap").gameObject;

        m_text = new Text[(int)E_text.NUM];
        m_text[(int)E_text.E_hole_dist] = transform.Find("HoleFlag/Dis_height/Distance").GetComponent<Text>();
        m_text[(int)E_text.E_hole_height] = transform.Find("HoleFlag/Dis_height/Height").GetComponent<Text>();
    }

    // 准备就绪
    public override void Set_Ready()
    {
        base.Set_Ready();
        if (m_IsAnalyzer && ShortGameMgr.Instance.GetGameStatus() == ENUM_GAMESTATUS.STANDBY)
        {
            m_IsAnalyzer = false;
        }
    }

    // 显示或隐藏球洞距离信息
    public void ShowHoleDistInfo(bool show)
    {
        m_go[(int)E_go.E_hole_flag].SetActive(show);
        m_go[(int)E_go.E_MINIMAP].SetActive(show);
        if (show)
        {
            Vector3 ballPos = ShortGameMgr.Instance.GetBall().transform.position;
            Vector3 holePos = ShortGameMgr.Instance.GetHole().transform.position;
            // Distance is the level ball-to-hole distance, in the unit chosen by the
            // total-distance option. Height is passed with the meter unit and is positive when the
            // hole is higher; for example, hole y 12 and ball y 10 gives 2.
            m_text[(int)E_text.E_hole_dist].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), UseFul.GetFlatDistance(ballPos, holePos));
            m_text[(int)E_text.E_hole_height].text = UseFul.GetUnit(E_UNIT.E_Meter, holePos.y - ballPos.y);
        }
    }

    // 发射启动UI
    public override void Launch_UI(bool temp)
    {
        base.Launch_UI(temp);
        ShowHoleDistInfo(false);
    }
}

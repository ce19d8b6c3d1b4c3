/*
 * Drives the main game screen: ready and not-ready indicators, a ball marking circle, carry and
 * run texts, and the shot analysis panel. Awake wires the exit button, finds the GolfMgr and
 * caches children in UI_Path, which also starts the panel hidden. Launch_UI shows the texts and
 * panel, UpdateBallDistance feeds both during flight, and Return_UI resets them. m_ImageStatus
 * makes repeated Set_Ready or Set_NotReady calls do nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UImgr : UI_Base
{
    /// <summary>
    /// Starts at NONE, so the first Set_Ready or Set_NotReady always applies.
    /// </summary>
    E_IMAGE m_ImageStatus;
    protected GameObject[] m_goBase;    
    /// <summary>
    /// Set true by Launch_UI, and cleared by Set_Ready when it hides the panel.
    /// </summary>
    protected bool m_IsAnalyzer;
    protected UI_Analysys m_analysys;

    private TextMeshProUGUI[] m_tmp;
    private GolfMgr m_golf_mgr;

    protected enum E_IMAGE
    {
        NONE,
        NOT_READY,
        READY,
        BALL_MARKING,
        NUM,
    }
    private enum E_TEXTMESH
    {
        CARRY, RUN,
        NUM
    }
    protected override void Awake()
    {
        transform.Find("BtnExit").GetComponent<Button>().onClick.AddListener(() => { BtnExit(); });
        m_golf_mgr = FindAnyObjectByType<GolfMgr>();
        UI_Path();
    }

    protected override void UI_Path()
    {
        m_analysys = transform.Find("Analysys").GetComponent<UI_Analysys>();
        if(m_golf_mgr == null)
        {
            Debug.Log("Not Found GolfMgr");
        }
        // Sized by E_IMAGE.NUM; the NONE slot stays empty and is never indexed here.
        m_goBase = new GameObject[(int)E_IMAGE.NUM];
        m_goBase[(int)E_IMAGE.NOT_READY] = transform.Find("NotReady").gameObject;
        m_goBase[(int)E_IMAGE.READY] = transform.Find("Ready").gameObject;
        m_goBase[(int)E_IMAGE.BALL_MARKING] = transform.Find("Circle").gameObject;

        m_tmp = new TextMeshProUGUI[(int)E_TEXTMESH.NUM];
        m_tmp[(int)E_TEXTMESH.CARRY] = transform.Find("Carry").GetComponent<TextMeshProUGUI>();
        m_tmp[(int)E_TEXTMESH.RUN] = transform.Find("Distance").GetComponent<TextMeshProUGUI>();
        m_analysys.ShowAnalysys(false);        
    }



    public virtual void SetUnitOption(E_UNIT_TYPE t)
    {

    }

    public void BtnExit()
    {
        Application.Quit();
    }

    public virtual void Set_NotReady()
    {
        if(m_ImageStatus == E_IMAGE.NOT_READY)
        {
            return;
        }
        m_ImageStatus = E_IMAGE.NOT_READY;
        m_goBase[(int)E_IMAGE.NOT_READY].SetActive(true);
        m_goBase[(int)E_IMAGE.READY].SetActive(false);
    }

    public virtual void Set_Ready()
    {
        if(m_ImageStatus == E_IMAGE.READY)
        {
            return;
        }
        m_ImageStatus = E_IMAGE.READY;
        m_goBase[(int)E_IMAGE.NOT_READY].SetActive(false);
        m_goBase[(int)E_IMAGE.READY].SetActive(true);
        // The panel is hidden only if it was shown and the game status is STANDBY. Otherwise it
        // stays up and m_IsAnalyzer stays true.
        if(m_IsAnalyzer && m_golf_mgr.GetGameStatus() == ENUM_GAMESTATUS.STANDBY)
        {
            m_IsAnalyzer = false;
            m_analysys.ShowAnalysys(false);
        }   
    }
    public void DisableReady()
    {
        m_goBase[(int)E_IMAGE.NOT_READY].SetActive(false);
        m_goBase[(int)E_IMAGE.READY].SetActive(false);
        // Resetting to NONE lets the next Set_Ready or Set_NotReady pass its guard.
        m_ImageStatus = E_IMAGE.NONE;
    }
    public virtual void Return_UI()
    {
        // The texts are reset to zero distance and hidden, and DisableReady then clears both
        // indicators.
        m_tmp[(int)E_TEXTMESH.CARRY].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry), 0);
        m_tmp[(int)E_TEXTMESH.RUN].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), 0);
        m_tmp[(int)E_TEXTMESH.CARRY].gameObject.SetActive(false);
        m_tmp[(int)E_TEXTMESH.RUN].gameObject.SetActive(false);
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(false);

        DisableReady();
    }

    /// <summary>
    /// tempValue only sets whether the carry and run texts are visible. The launch values come from
    /// SensorData.Instance.LaunchData() and need at least five entries.
    /// </summary>
    public virtual void Launch_UI(bool tempValue = true)
    {
        m_tmp[(int)E_TEXTMESH.CARRY].gameObject.SetActive(tempValue);
        m_tmp[(int)E_TEXTMESH.RUN].gameObject.SetActive(tempValue);
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(true);

        double[] analyzer = SensorData.Instance.LaunchData();

        m_analysys.ShowAnalysys(true, analyzer);        
        m_IsAnalyzer = true;
        DisableReady();
    }
    public virtual void Launch_UI(double[] data)
    {
        m_tmp[(int)E_TEXTMESH.CARRY].gameObject.SetActive(true);
        m_tmp[(int)E_TEXTMESH.RUN].gameObject.SetActive(true);
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(true);

        m_analysys.ShowAnalysys(true, data);        
        m_IsAnalyzer = true;
        DisableReady();
    }
    public void FirstBound_UI()
    {
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(false);
    }

    /// <summary>
    /// With tempValue false, only the panel's carry and run become "--" and the method returns,
    /// while the on-screen texts keep their values. Otherwise carry is written only before the
    /// first bounce, run always, and the panel gets the same dist and flag.
    /// </summary>
    public virtual void UpdateBallDistance(double dist, bool firstBound, bool tempValue = true)
    {
        if (!tempValue)
        {
            m_analysys.UpdateBallDistanceTemp();
            return;
        }

        if (!firstBound)
        {
            m_tmp[(int)E_TEXTMESH.CARRY].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry), dist);
        }
        m_tmp[(int)E_TEXTMESH.RUN].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), dist);

        m_analysys.UpdateBallDistance(dist, firstBound);
    }

    protected string[] m_Club_Name = new string[]
     {
        "DRIVER","3WOOD","5WOOD","7WOOD",
        "3HYBRID","5HYBRID","3IRON","4IRON",
        "5IRON","6IRON","7IRON","8IRON",
        "9IRON","PW","AW","SW",
     };
    public virtual void SetClubName(byte v,bool IsUI = true)
    {

    }
}

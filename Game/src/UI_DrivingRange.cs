/*
 * Runs the driving-range screen. Awake registers the instance and runs UI_Path, which looks up
 * every readout and panel by its child path. For each shot, Launch_UI(data) fills the launch
 * readouts and starts a new landing marker. Distance updates during the flight move that marker,
 * and CheckLastPoint stamps its distance and adds it to the kept list. Return_UI clears the shot
 * marks before the next shot.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UI_DrivingRange : UImgr
{
    public Camera worldCamera;
    public RenderTexture renderTexture;
    public Transform t;
    public Transform layer_t;

    private List<UI_LandingPoint> m_ListLandingPoint = new List<UI_LandingPoint>();

    private UI_TrajectoryPoint m_UISideView;
    private UI_LandingPoint m_CurrentPoint;
    private UI_BallFlight m_BallFlight;
    private UI_SpeedApex m_SpeedApex;
    private GameObject[] m_Club;
    private RectTransform m_Target;
    private UI_TargetOption m_TargetOption;
    private UI_GradeResult m_ShotResult;
    
    private enum E_TEXT
    {
        /// <summary>
        /// Used as indexes into m_text. UI_Path fills no slot for E_TARGETDIST or E_VERSION, so
        /// those entries stay null.
        /// </summary>
        E_FACEANGLE, E_BALLSPEED, E_CARRY, E_TOTAL, E_LAUNCHANGLE, E_APEX, E_CLUB, E_SIDESPINE, E_BACKSPINE,
        E_BALLFLIGHT, E_TARGETDIST, E_CLUBSPEED, E_VERSION,
        NUM
    }
    private enum E_TEXTCLUB
    {
        NONE, CLUB_DRIVER, CLUB_IRON,
        NUM
    }

    private static UI_DrivingRange m_this;
    public static UI_DrivingRange Instance
    {
        get
        {
            if (m_this == null)
            {
                // Falls back to a lookup by object name when Awake has not yet stored the
                // instance.
                m_this = GameObject.Find("NewNewDrivingUI").GetComponent<UI_DrivingRange>();
            }
            return m_this;
        }
    }
    protected override void Awake()
    {
        // The instance is stored before base.Awake, so code reached from it already sees Instance.
        m_this = this;
        base.Awake();
        UI_Path();
    }

    protected override void UI_Path()
    {
        // Only three of the E_IMAGE slots are filled here.
        m_goBase = new GameObject[(int)E_IMAGE.NUM];
        m_goBase[(int)E_IMAGE.NOT_READY] = transform.Find("NotReady").gameObject;
        m_goBase[(int)E_IMAGE.READY] = transform.Find("Ready").gameObject;
        m_goBase[(int)E_IMAGE.BALL_MARKING] = transform.Find("Circle").gameObject;

        m_text = new Text[(int)E_TEXT.NUM];
        m_text[(int)E_TEXT.E_FACEANGLE] = transform.Find("Analysys/FaceAngle/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_BALLSPEED] = transform.Find("Analysys/BallSpeed/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_CARRY] = transform.Find("Analysys/Carry/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_TOTAL] = transform.Find("Analysys/Total/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_CLUB] = transform.Find("Analysys/ClubType/Club/Title").GetComponent<Text>();
        m_text[(int)E_TEXT.E_BACKSPINE] = transform.Find("Analysys/Spin/BackSpin/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_SIDESPINE] = transform.Find("Analysys/Spin/SideSpin/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_CLUBSPEED] = transform.Find("Analysys/ClubSpeed/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_BALLFLIGHT] = transform.Find("Analysys/BallFlight/Value").GetComponent<Text>();

        // The NONE slot stays null.
        m_Club = new GameObject[(int)E_TEXTCLUB.NUM];
        m_Club[(int)E_TEXTCLUB.CLUB_DRIVER] = transform.Find("Analysys/ClubType/Club/Driver").gameObject;
        m_Club[(int)E_TEXTCLUB.CLUB_IRON] = transform.Find("Analysys/ClubType/Club/Iron").gameObject;

        m_text[(int)E_TEXT.E_LAUNCHANGLE] = transform.Find("Analysys/Launch/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.E_APEX] = transform.Find("Analysys/Apex/Value").GetComponent<Text>();

        m_UISideView = transform.Find("LandingZone/SideView/CamView").GetComponent<UI_TrajectoryPoint>();
        m_BallFlight = transform.Find("BallFlight").GetComponent<UI_BallFlight>();
        m_SpeedApex = transform.Find("SpeedApex").GetComponent<UI_SpeedApex>();
        m_Target = transform.Find("LandingZone/Target").GetComponent<RectTransform>();
        m_TargetOption = transform.Find("TargetOption").GetComponent<UI_TargetOption>();

        // Carry, total and apex show "-" until the first shot reports them.
        m_text[(int)E_TEXT.E_CARRY].text = "-";
        m_text[(int)E_TEXT.E_TOTAL].text = "-";
        m_text[(int)E_TEXT.E_APEX].text = "-";

        m_analysys = transform.Find("Analysys").GetComponent<UI_Analysys>();

        m_ShotResult = transform.Find("ShotResult").GetComponent<UI_GradeResult>();


        transform.Find("Quit").GetComponent<Button>().onClick.AddListener(() => { BtnQuit(); });      
    }   


    private void BtnQuit()
    {
        Application.Quit();
    }


    public override void Launch_UI(bool temp = true)
    {
        // Always passes true, whatever argument the caller gives.
        base.Launch_UI(true);
    }
    /// <summary>
    /// Reads data[1] as launch angle, data[2] as ball speed, data[3] as side spin, data[4] as back
    /// spin and data[5] as face angle. Each unit comes from the option translation for that value.
    /// </summary>
    public override void Launch_UI(double[] data)
    {
        m_text[(int)E_TEXT.E_BALLSPEED].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BallSpeed), (float)data[2], 16, 1);
        m_text[(int)E_TEXT.E_LAUNCHANGLE].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.LaunchAngle), (float)data[1]);
        m_text[(int)E_TEXT.E_SIDESPINE].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.SideSpin), (float)data[3], 16,0);
        m_text[(int)E_TEXT.E_BACKSPINE].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BackSpin), (float)data[4], 16,0);
        m_text[(int)E_TEXT.E_FACEANGLE].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.FaceAngle), (float)data[5]);

        // This mark stays on until Return_UI hides it.
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(true);
        m_IsAnalyzer = true;

        DisableReady();
        m_UISideView.DisablePoint();
        // Each shot gets a fresh landing marker; the previous one is moved to the past layer.
        SetNewLandingPoint();
        m_analysys.ShowAnalysys(true);

        ShowTargetPop(false);        
    }

    public void ShowBallSpeed(float v)
    {
        m_SpeedApex.SetSpeed(v, 1.0f);
    }
    private void SetNewLandingPoint()
    {
        if (m_CurrentPoint != null)
        {
            // Moves the previous shot's marker under layer_t before the new marker replaces it.
            m_CurrentPoint.SetPastPoint(layer_t);
        }

        GameObject goPoint = Instantiate(Resources.Load("Prefab/UI/LandingPoint") as GameObject);
        m_CurrentPoint = goPoint.GetComponent<UI_LandingPoint>();
        goPoint.SetActive(true);
        goPoint.transform.SetParent(t);

        // Trimming runs before CheckLastPoint adds the new point, so the list can hold 21 points.
        // For example, at 21 points it drops to 20 here, then returns to 21 after the add.
        if (m_ListLandingPoint.Count > 20)
        {
            DestroyImmediate(m_ListLandingPoint[0].gameObject);
            m_ListLandingPoint.RemoveAt(0);
        }
    }   

    public override void UpdateBallDistance(double dist, bool firstBound, bool tempValue = true)
    {
        // Carry is updated only before the first bounce, while total keeps changing. For example,
        // with first bounce at 180 and a roll to 195, carry stays 180 and total shows 195.
        if (!firstBound )
        {
            m_text[(int)E_TEXT.E_CARRY].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry), dist);
        }
        m_text[(int)E_TEXT.E_TOTAL].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), dist);
    }

    public void UpdateBallDistance(double dist, double apex, bool firstBound, Vector3 pos)
    {
        if (!firstBound)
        {
            m_text[(int)E_TEXT.E_CARRY].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry),dist,16, 1);
        }
        m_text[(int)E_TEXT.E_TOTAL].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), dist,16, 1);
        m_text[(int)E_TEXT.E_APEX].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Apex), apex, 16, 1);

        // Needs m_CurrentPoint, which only exists once Launch_UI(data) has run SetNewLandingPoint.
        m_CurrentPoint.UpdatePos(worldCamera, renderTexture, pos);
    }

    public void ShowApaxPoint(Vector3 apex_pos, float apex, E_CAM_TYPE t)
    {
        m_UISideView.CheckApaxPoint(apex_pos);
        // The side view always checks the apex; the large apex readout appears only under the
        // look-and-follow camera.
        if (t == E_CAM_TYPE.E_LOOK_AND_FOLLOW)
        {
            m_SpeedApex.SetApex(apex, 1.0f);
        }
    }    

    public void ShowBallFlight(E_FLIGHT e)
    {
        m_BallFlight.ShowFlight(e);
        // The text comes from SensorData's flight value, not from the argument e.
        m_text[(int)E_TEXT.E_BALLFLIGHT].text = SensorData.Instance.GetBallFlight().ToString();
    }
    public void ShowClubInfo(float club_speed, float face_angle)
    {
        m_text[(int)E_TEXT.E_CLUBSPEED].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.ClubSpeed), club_speed,16, 1);
        m_text[(int)E_TEXT.E_FACEANGLE].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.FaceAngle), face_angle);
    }
    public override void Return_UI()
    {       
        // Hides the ball mark and the ready marks; the shot readouts keep their values.
        m_goBase[(int)E_IMAGE.BALL_MARKING].SetActive(false);
        DisableReady();
    }

    public void CheckLastPoint(Vector3 pos)
    {
        // Without a world camera, the point gets no distance and is never added to the list, so
        // trimming never removes it.
        if (worldCamera == null)
        {
            return;
        }

        // Distance uses only x and z, so height plays no part.
        m_CurrentPoint.SetDistance(UseFul.GetDistance(pos.x, pos.z));
        m_ListLandingPoint.Add(m_CurrentPoint);
    }   

    public override void SetClubName(byte v, bool IsUI = true)
    {
        // A null m_text means UI_Path has not run yet, so it is built here before use.
        if (m_text == null)
        {
            UI_Path();
        }
        // v is used directly as an index into the club name table.
        m_text[(int)E_TEXT.E_CLUB].text = ClientManager.m_ClubString[v];
        m_TargetOption.SetClubData(IsUI);
    }

    public void ShowTargetPop(bool show)
    {
        m_TargetOption.ShowUI(show);
    }

    public void ShowShotResult(E_DRIVESHOTRESULT r)
    {
        // NONE shows no grade.
        if (r == E_DRIVESHOTRESULT.NONE)
        {
            return;
        }
        m_ShotResult.ShowResult((int)r);
    }

    public void UpdateEverageDir(float[] everage = null)
    {
        // Only the left label is checked; the code assumes the other two exist whenever it does.
        if(transform.Find("LandingZone/Distance_Everage/everage_left")==null)
        {
            return;
        }
        // A null array shows 0% on all three labels. Otherwise at least three values are needed,
        // each with one decimal: 12.34 shows as "12.3%".
        transform.Find("LandingZone/Distance_Everage/everage_left").GetComponent<Text>().text = everage == null ? "0%" : everage[0].ToString("N1") + "%" ;
        transform.Find("LandingZone/Distance_Everage/everage_center").GetComponent<Text>().text = everage == null ? "0%" : everage[1].ToString("N1") + "%" ;
        transform.Find("LandingZone/Distance_Everage/everage_right").GetComponent<Text>().text = everage == null ? "0%" : everage[2].ToString("N1") + "%" ;
    }    

    public void UpdateTargetDistance(float distance, float target)
    {
        
    }
}

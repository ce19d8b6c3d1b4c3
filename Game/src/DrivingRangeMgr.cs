/*
 * Runs driving range shots. A launch has BallFlightManager build a path, and FixedUpdate then
 * moves the ball two path points per step, drawing a ground shadow and firing the apex and
 * first-bounce events. When the path ends, Stop_Ball scores the landing against m_target, adds it
 * to the left, center and right tallies, and restores the ready status. The distance unit comes
 * from StreamingAssets/UnitType.dat on Awake and on a vector launch, or from the shot options on
 * an options launch. SetUnitField then shows the matching world and UI unit objects.
 */
using System;
using UnityEngine;
using Cinemachine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using NetworkManager.Resource;

public class DrivingRangeMgr : GolfMgr
{
    private static DrivingRangeMgr m_this;

    public static DrivingRangeMgr Instance
    {
        get
        {
            if (m_this == null)
                m_this = GameObject.Find("DrivingRangeMgr").GetComponent<DrivingRangeMgr>();

            return m_this;
        }
    }

    public PositionBall m_PBall;
    public BallSpin m_BallSpin;
    private bool IsLaunch = false;
    private int m_totalCount;
    private int m_leftCount;
    private int m_centerCount;
    private int m_rightCount;

    private LineRenderer m_ShadowLine;

    public GameObject m_target;
    public E_FLIGHT m_Flight;

    // 타겟 범위 값 10
    private float m_directionValue = 10;

    private bool IsAuto;

    private E_CAM_TYPE m_CamType = E_CAM_TYPE.E_START_LOOK;
    /// <summary>
    /// CheckLaunchView sets this on each launch, and BallMove passes it with the apex point to the
    /// UI.
    /// </summary>
    private E_CAM_TYPE cam_type = E_CAM_TYPE.E_START_LOOK;

    /// <summary>
    /// Indexed by E_UNIT_TYPE. SetUnitField touches every slot, so each slot must be assigned.
    /// </summary>
    public GameObject[] m_GoUnit = new GameObject[(int)E_UNIT_TYPE.NUM];
    public GameObject[] m_UIUnit = new GameObject[(int)E_UNIT_TYPE.NUM];
    private double m_LastTotalDist;

    private enum E_SHOTDIR
    {
        LEFT,
        CENTER,
        RIGHT,
        NUM,
    }
    protected override void ChangeClub(byte v)
    {
        base.ChangeClub(v);
    }
    protected override void Awake()
    {
        Singleton<DataLoadManager>.Instance.Read(ClientManager.Language);
        ResistUI(UI_DrivingRange.Instance);
        SetEditButton();
        base.Awake();
        m_this = this;
        m_ShadowLine = transform.Find("LineShadow").GetComponent<LineRenderer>();

        LoadUnitType();
    }

    private void LoadUnitType()
    {
        // Each line is checked after trimming spaces and tabs. The last exact "meter" or "yard"
        // line wins, and Yard is kept when no line matches.
        string[] UnitType = System.IO.File.ReadAllLines(Application.streamingAssetsPath + "/UnitType.dat");

        E_UNIT_TYPE t = E_UNIT_TYPE.Yard;

        for (int i = 0; i < UnitType.Length; i++)
        {
            UnitType[i] = UnitType[i].Trim(new char[] { ' ', '\t' });

            if (UnitType[i] == "meter")
            {
                t = E_UNIT_TYPE.Meter;
            }
            if (UnitType[i] == "yard")
            {
                t = E_UNIT_TYPE.Yard;
            }
        }

        SetUnitField(t);
    }

    void Start()
    {
        m_hitPos = m_ball.transform.position;

        ReTurn_Status();

        // No shot has been counted yet, so null is passed instead of percentages.
        UI_DrivingRange.Instance.UpdateEverageDir(null);
    }

    public void SetUnitOption(IntegratedOptionData option_data)
    {
        ClientManager.m_OptionData = option_data;

        var t = option_data.GetDataUnit(E_STRING_TO_DATA.TotalDistance) == E_UNIT_TYPES.Yard ? E_UNIT_TYPE.Yard : E_UNIT_TYPE.Meter;

        SetUnitField(t);
    }

    public void SetUnitField(E_UNIT_TYPE t)
    {
        for (int i = 0; i < (int)E_UNIT_TYPE.NUM; i++)
        {
            m_GoUnit[i].SetActive(false);
            m_UIUnit[i].SetActive(false);
        }
        m_GoUnit[(int)t].SetActive(true);
        m_UIUnit[(int)t].SetActive(true);
        // The club label is redrawn here as well, which is why Launch_ball sets club_type before
        // it calls SetUnitOption.
        m_ui.SetClubName(club_type, false);
    }

    public override void Launch_ball(double[] data, IntegratedOptionData option)
    {
        // A shot that arrives during a flight is ignored. If BallFlightManager cannot build a
        // path, the state is left untouched.
        if (m_eGStatus == ENUM_GAMESTATUS.LAUNCH) return;

        if (!Singleton<BallFlightManager>.Instance.CreateTrajectory(data, option)) return;


        club_type = (byte)option.ShotTypeInt;

        SetUnitOption(option);

        m_eGStatus = ENUM_GAMESTATUS.LAUNCH;

        m_PBall.StartTail();

        Debug.Log(UseFul.GetNowDay("yyyy-MM-dd HH:mm:ss") + " _Launch_ball - Speed:" + data[2].ToString() + " -  UNIT_TYPE:" + option.GetDataUnit(E_STRING_TO_DATA.TotalDistance).ToString());

        // Caches the path length, the landing and apex rows and the apex height, which BallMove
        // and CheckLaunchView read for the rest of the flight.
        m_PathLength = Singleton<BallFlightManager>.Instance.GetTrajectoryCount();
        m_LandingIndex = Singleton<BallFlightManager>.Instance.GetLandIndex();
        m_Apax = Singleton<BallFlightManager>.Instance.GetApexHeight();
        m_ApaxIndex = Singleton<BallFlightManager>.Instance.GetApexIndex();

        UI_DrivingRange.Instance.Launch_UI(data);

        var cam_type = CheckLaunchView((float)data[1], (float)m_Apax);

        StartCoroutine(StartLaunchCam(cam_type));

        m_BallSpin.SetSpin((float)data[3], (float)data[4]);

        IsLaunch = true;

        // Clears the previous shot's shadow before BallMove starts adding points.
        m_ShadowLine.positionCount = 0;

        Singleton<EffectManager>.Instance.ShowCollion(m_ball.transform.position, E_PARTICLECOLLISION.E_GROUND);
    }

    public override void Launch_ball(Vector3 v, float back_spin, float side_spin, float face_angle)
    {
        // The unit file is reread before the guard, so this runs even for a shot that is then
        // ignored.
        LoadUnitType();
        if (m_eGStatus == ENUM_GAMESTATUS.LAUNCH) return;

        m_eGStatus = ENUM_GAMESTATUS.LAUNCH;

        // Packs the vector into the same layout as the options overload. So data[1], which
        // CheckLaunchView takes as the angle, holds v.y, and data[3] and data[4] hold side and
        // back spin.
        double[] data = { v.x, v.y, v.z, side_spin, back_spin, face_angle };

        m_PBall.StartTail();

        IntegratedOptionData od = new IntegratedOptionData();

        od.GreenHardnessType = "Normal";
        od.GreenSpeed = 2;
        od.WindSpeed = 0;
        od.WindDirection = 0;
        od.Temperature = 25;
        od.Humidity = 50;
        od.Altitude = 400;
        od.ShotType = "Iron";

        Singleton<BallFlightManager>.Instance.CreateTrajectory(data, od);

        m_PathLength = Singleton<BallFlightManager>.Instance.GetTrajectoryCount();
        m_LandingIndex = Singleton<BallFlightManager>.Instance.GetLandIndex();
        m_Apax = Singleton<BallFlightManager>.Instance.GetApexHeight();
        m_ApaxIndex = Singleton<BallFlightManager>.Instance.GetApexIndex();

        UI_DrivingRange.Instance.Launch_UI(data);

        var cam_type = CheckLaunchView((float)data[1], (float)m_Apax);

        StartCoroutine(StartLaunchCam(cam_type));

        m_BallSpin.SetSpin(side_spin, back_spin);

        IsLaunch = true;

        m_ShadowLine.positionCount = 0;

        Singleton<EffectManager>.Instance.ShowCollion(m_ball.transform.position, E_PARTICLECOLLISION.E_GROUND);
    }

    IEnumerator StartLaunchCam(E_CAM_TYPE e)
    {
        // E_START_LOOK has no case, so the launch camera stays. The other types wait 1 s and then
        // blend with EaseInOut, and E_LOOK_AND_FOLLOW switches to E_BIRD_FOLLOW.
        switch (e)
        {
            case E_CAM_TYPE.E_LOOK_AND_FOLLOW:
                yield return new WaitForSeconds(1f);
                CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_BIRD_FOLLOW, 2, CinemachineBlendDefinition.Style.EaseInOut);
                break;
            case E_CAM_TYPE.E_GOODBIRD_FOLLOW:
                yield return new WaitForSeconds(1f);
                CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_GOODBIRD_FOLLOW, 1, CinemachineBlendDefinition.Style.EaseInOut);
                break;
            case E_CAM_TYPE.E_GOODBIRDHIGH_FOLLOW:
                yield return new WaitForSeconds(1f);
                CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_GOODBIRDHIGH_FOLLOW, 2, CinemachineBlendDefinition.Style.EaseInOut);
                break;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_eGStatus == ENUM_GAMESTATUS.STANDBY)
        {
            SensorData.Instance.StatusMachine();
        }
    }

    void FixedUpdate()
    {
        if (IsLaunch)
            BallMove();
    }

    /// <summary>
    /// A landing at least 50 units flat from the start, with an angle between 10 and 50, gets
    /// E_LOOK_AND_FOLLOW. It is raised to E_GOODBIRDHIGH_FOLLOW when the landing is also beyond 150
    /// and the apex is above 20. For example, distance 160 with angle 15 and apex 25 gives the high
    /// camera, and 120 with the same values gives the follow camera. Any distance with angle 5
    /// stays E_START_LOOK.
    /// </summary>
    private E_CAM_TYPE CheckLaunchView(float angle, float apex)
    {
        cam_type = E_CAM_TYPE.E_START_LOOK;
        Vector3 landPos = Singleton<BallFlightManager>.Instance.GetBallPath(m_LandingIndex);

        float distance = UseFul.GetFlatDistance(m_startPos, landPos);

        if (distance >= 50 && UseFul.GetBetweenValue(angle, 10, 50))
        {
            cam_type = E_CAM_TYPE.E_LOOK_AND_FOLLOW;

            if (distance > 150 && apex > 20)
            {
                cam_type = E_CAM_TYPE.E_GOODBIRDHIGH_FOLLOW;
            }
        }

        return cam_type;
    }

    private void BallMove()
    {
        if (isFirstBound == false)
        {
            // The index moves by 2, so before the first bound it is capped at the landing row.
            // This keeps the landing row from being stepped over, so it fires Update_FirstBound.
            if (m_PathCount >= m_LandingIndex)
            {
                m_PathCount = m_LandingIndex;
            }

            // Even steps from 0 never land on an odd apex row, so the row after the apex also
            // counts. isFirstApax makes that second case fire only once.
            if (m_PathCount == m_ApaxIndex || (m_PathCount == m_ApaxIndex + 1 && isFirstApax == false))
            {
                isFirstApax = true;

                Vector3 data = Singleton<BallFlightManager>.Instance.GetBallPath(m_ApaxIndex);

                UI_DrivingRange.Instance.ShowApaxPoint(data, (float)m_Apax, cam_type);

                CinemachinManager.Instance.ApexPoint();
            }
        }

        // The clamp at the end of this method sets the count to m_PathLength, so the call after
        // the end is reached resets the ball.
        if (m_PathCount >= m_PathLength)
        {
            BallPath_Reset();
            return;
        }

        Vector3 path = Singleton<BallFlightManager>.Instance.GetBallPath(m_PathCount);
        m_ball.transform.position = path;
        path.y = 0.01f;
        // Adds one shadow vertex per step: count 0 gives 1 vertex, 2 gives 2 and 4 gives 3. The
        // newest ground point goes in the last slot.
        var p = m_PathCount == 0 ? 1 : m_PathCount / 2 + 1;

        m_ShadowLine.positionCount = p;
        m_ShadowLine.SetPosition(p - 1, path);

        RaycastHit hit;

        int layer = 1 << LayerMask.NameToLayer("OB");

        // Here, passing over OB only drops the camera's look target, and the ball keeps moving.
        if (Physics.Raycast(m_PBall.transform.position, Vector3.down, out hit, 1000, layer))
        {
            if (LayerMask.LayerToName(hit.transform.gameObject.layer) == "OB")
            {
                CinemachinManager.Instance.StopCamera();
            }
        }

        double x = Singleton<BallFlightManager>.Instance.GetBallPath(m_PathCount).x;
        double z = Singleton<BallFlightManager>.Instance.GetBallPath(m_PathCount).z;
        float y = Singleton<BallFlightManager>.Instance.GetBallPath(m_PathCount).y;

        double dist = UseFul.GetDistance(x, z);
        m_LastTotalDist = dist;
        // After the apex, the height passed to the UI stays at the apex value.
        UI_DrivingRange.Instance.UpdateBallDistance(dist, isFirstApax ? m_Apax : y, isFirstBound, m_ball.transform.position);

        if (m_PathCount == m_LandingIndex)
        {
            Update_FirstBound();
        }

        m_PathCount += 2;

        if (m_PathCount >= m_PathLength)
        {
            m_PathCount = m_PathLength;
        }
    }

    private void BallPath_Reset()
    {
        m_PathCount = 0;
        IsLaunch = false;
        StartCoroutine(Stop_Ball());
    }

    public override void Update_FirstBound()
    {
        base.Update_FirstBound();
        CinemachinManager.Instance.FirstBound();

        Singleton<EffectManager>.Instance.ShowCollion(m_ball.transform.position, E_PARTICLECOLLISION.E_GROUND);
        Singleton<EffectManager>.Instance.DestroyTail();
    }


    protected override IEnumerator Stop_Ball()
    {
        // Direction is counted before the wait, at the ball's resting position.
        CalculateAverage();

        // CalculateTargetResult adds 1 s when the shot earned a result. A landing 12 from the
        // target gives E_GOOD and a 3 s wait, while one 25 away gives NONE and a 2 s wait.
        yield return new WaitForSeconds(2f + CalculateTargetResult());


        m_PBall.Return_Tail();
        m_BallSpin.ResetSpin();

        UI_DrivingRange.Instance.CheckLastPoint(m_ball.transform.position);
        UI_DrivingRange.Instance.UpdateEverageDir(GetShotEverage());

        ReTurn_Status();

        yield return new WaitForSeconds(0.2f);

    }

    private void CalculateAverage()
    {
        var ball_pos = m_ball.transform.position;
        if (ball_pos.x <= (-m_directionValue * 2))
        {
            m_leftCount++;
        }
        else if (ball_pos.x >= (m_directionValue * 2))
        {
            m_rightCount++;
        }
        else
        {
            m_centerCount++;
        }
        m_totalCount++;
    }

    private float CalculateTargetResult()
    {
        float targetDist = UseFul.GetFlatDistance(m_ball.transform.position, m_target.transform.position);
        E_DRIVESHOTRESULT e = E_DRIVESHOTRESULT.NONE;

        // Each band is an inclusive upper limit on flat distance: 5, 10, 15 and 20. Anything
        // beyond 20 stays NONE.
        if (targetDist <= 5)
        {
            e = E_DRIVESHOTRESULT.E_PERPECT;
        }
        else if (targetDist <= 10)
        {
            e = E_DRIVESHOTRESULT.E_BEST;
        }
        else if (targetDist <= 15)
        {
            e = E_DRIVESHOTRESULT.E_GOOD;
        }
        else if (targetDist <= 20)
        {
            e = E_DRIVESHOTRESULT.E_NOTBAD;
        }

        UI_DrivingRange.Instance.ShowShotResult(e);
        return e == E_DRIVESHOTRESULT.NONE ? 0 : 1;
    }


    public void InitData()
    {
        m_totalCount = 0;

        m_leftCount = 0;
        m_rightCount = 0;
        m_centerCount = 0;
    }

    public float[] GetShotEverage()
    {
        // Each share is a percentage of all counted shots, and zero when nothing is counted. For
        // example, 3 left out of 4 gives 75, and 1 center gives 25.
        float[] re = new float[(int)E_SHOTDIR.NUM];

        // 값 넣어주기
        re[(int)E_SHOTDIR.LEFT] = m_totalCount == 0 || m_leftCount == 0 ? 0 : (float)m_leftCount / m_totalCount * 100;
        re[(int)E_SHOTDIR.CENTER] = m_totalCount == 0 || m_centerCount == 0 ? 0 : (float)m_centerCount / m_totalCount * 100;
        re[(int)E_SHOTDIR.RIGHT] = m_totalCount == 0 || m_rightCount == 0 ? 0 : (float)m_rightCount / m_totalCount * 100;

        return re;
    }
}

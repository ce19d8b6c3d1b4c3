/*
 * Plays back a shot path that SensorData supplies. Launch_ball sets the LAUNCH status, copies the
 * ball data table with its carry and run-end rows, starts the ball tail and picks a camera.
 * FixedUpdate then calls BallMove on each step, which puts the ball on the row that matches
 * elapsed time and updates the distance UI. Reaching the run end, or passing over OB, calls
 * BallPath_Reset, whose Stop_Ball coroutine returns the game to its ready status. While the status
 * is STANDBY, Update polls the sensor state machine.
 */
using System;
using UnityEngine;
using Cinemachine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DrivingMgr : GolfMgr
{
    private static DrivingMgr m_this;
    public static DrivingMgr Instance
    {
        get
        {
            if (m_this == null)
                m_this = GameObject.Find("DrivingRangeMgr").GetComponent<DrivingMgr>();

            return m_this;
        }
    }
    /// <summary>
    /// Each row is one sensor sample. Column 0 is x, column 2 becomes Unity y and column 1 becomes
    /// Unity z, and the distance shown is computed from columns 0 and 1.
    /// </summary>
    private double[,] balldata;
    private int carry_Index;
    private int end_Index;
    private int m_pathCount;
    /// <summary>
    /// Holds elapsed flight time plus 0.01 s, which BallMove turns into a row index at one row per
    /// 0.01 s.
    /// </summary>
    private float m_FrameTime = 0.01f;

    // UI
    public Text pathcount;
    public PositionBall m_PBall;
    private bool IsLaunch = false;

    protected override void Awake()
    {
        ResistUI(DrivingUI.Instance);
        base.Awake();
        m_this = this;
    }

    void Start()
    {
        m_hitPos = m_ball.transform.position;

        ReTurn_Status();
    }

    public override void Launch_ball(Vector3 v, float back_spin, float side_spin)
    {
        m_eGStatus = ENUM_GAMESTATUS.LAUNCH;

        SensorData.Instance.LaunchBall();

        balldata = SensorData.Instance.GetBallData();
        carry_Index = SensorData.Instance.GetCarryIndex();
        end_Index = SensorData.Instance.GetRunIndex();

        IsLaunch = true;

        DrivingUI.Instance.Launch_UI(true);

        m_PBall.StartTail();

        // 발사 카메라 구현
        var cam_type = CheckLaunchView();
        // When the carry point is under 70 units away, the camera cuts straight to E_START_LOOK;
        // otherwise it blends over 3 s.
        CinemachinManager.Instance.Set_CineCam(cam_type, cam_type == E_CAM_TYPE.E_START_LOOK ? 0 : 3);
    }

    protected override void Update()
    {
        base.Update();

        if (m_eGStatus == ENUM_GAMESTATUS.STANDBY)
        {
            SensorData.Instance.StatusMachine();
        }
    }

    private void LateUpdate()
    {

    }

    void FixedUpdate()
    {
        if (IsLaunch)
            BallMove();
    }

    private E_CAM_TYPE CheckLaunchView()
    {
        E_CAM_TYPE return_data = E_CAM_TYPE.E_START_LOOK;

        SensorData.Instance.LaunchData();

        var lookpoint = new Vector3((float)balldata[carry_Index, 0], (float)balldata[carry_Index, 2], (float)balldata[carry_Index, 1]);

        // Measures flat distance from the start to the carry row. For example, 80 gives
        // E_BIRD_FOLLOW and 60 keeps E_START_LOOK.
        if (UseFul.GetFlatDistance(m_startPos, lookpoint) >= 70)
        {
            return_data = E_CAM_TYPE.E_BIRD_FOLLOW;
        }
        return return_data;
    }

    private void BallMove()
    {
        // Until the first bound is flagged, the index is held at the carry row. That way the carry
        // row is reached and fires Update_FirstBound even when time has moved past it.
        if (isFirstBound == false && m_pathCount >= carry_Index)
        {
            m_pathCount = carry_Index;
        }

        if (m_pathCount == end_Index)
        {
            BallPath_Reset();
            return;
        }

        Vector3 path = new Vector3((float)balldata[m_pathCount, 0], (float)balldata[m_pathCount, 2], (float)balldata[m_pathCount, 1]);
        m_ball.transform.position = path;

        RaycastHit hit;

        int layer = 1 << LayerMask.NameToLayer("OB");

        // The mask holds only the OB layer, so any hit within 1000 units below the ball ends the
        // flight early.
        if (Physics.Raycast(m_PBall.transform.position, Vector3.down, out hit, 1000, layer))
        {
            if (LayerMask.LayerToName(hit.transform.gameObject.layer) == "OB")
            {
                BallPath_Reset();
                return;
            }

        }

        double x = balldata[m_pathCount, 0];
        double y = balldata[m_pathCount, 1];

        double dist = System.Math.Sqrt(System.Math.Pow(x, 2) + System.Math.Pow(y, 2));

        DrivingUI.Instance.UpdateBallDistance(dist, isFirstBound, true);

        // 첫바운드 0이벤트
        if (m_pathCount == carry_Index)
        {
            Update_FirstBound();
        }

        // The index is recomputed from total time rather than counted up, so a long frame skips
        // rows. With 0.02 s steps it moves about two rows per step.
        var plus = m_FrameTime / 0.01f;

        m_pathCount = (int)plus;

        m_FrameTime += Time.deltaTime;

        if (m_pathCount >= end_Index)
        {
            m_pathCount = end_Index;
        }
    }

    private void BallPath_Reset()
    {
        m_pathCount = 0;
        m_FrameTime = 0.01f;
        IsLaunch = false;
        StartCoroutine(Stop_Ball());
    }

    public override void Update_FirstBound()
    {
        base.Update_FirstBound();
    }


    protected override IEnumerator Stop_Ball()
    {
        // The ball rests for 2 s before the tail is cleared, the status is reset and the sensor is
        // told it is ready for the next shot.
        yield return new WaitForSeconds(2f);

        m_PBall.Return_Tail();

        yield return new WaitForSeconds(2f / 100);


        ReTurn_Status();

        SensorData.Instance.GameReady();

        yield return new WaitForSeconds(0.2f);

    }
}

/*
 * Runs the short-game practice mode on top of GolfMgr. For a chosen distance it loads pairs of
 * ball and hole positions from a text file. It places the ball and hole for the current pair, aims
 * the ball and waits in STANDBY for a shot. Launch_ball fires the ShortGameBall, attaches a trail
 * and chooses camera cuts from the predicted stopping point. StopBall later waits, restores the
 * camera and moves on to the next pair at the same distance, while number keys 1 to 5 switch
 * distance during STANDBY.
 */
using Cinemachine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
public class ShortGameMgr : GolfMgr,ICallback
{
    public delegate void dg_predict();
    private static ShortGameMgr m_this;
    private ShortGameBall m_sBall;
    public FollwPosition m_fp;
    /// <summary>
    /// 각 거리별 파일데이터를 읽어와서 차례대로 테스트
    /// </summary>
    List<Vector3[]> m_listPos = new List<Vector3[]>();
    E_SHORT_DIST dist_index = E_SHORT_DIST.NUM;
    int hole_index = 0;
    /// <summary>
    /// 최대 파일라인수
    /// </summary>
    int hole_max = 1;
    /// <summary>
    /// Falls back to finding the GameObject named "ShortGameMgr" when accessed before Awake has
    /// stored this instance.
    /// </summary>
    public static ShortGameMgr Instance
    {
        get
        {
            if (m_this == null)
                m_this = GameObject.Find("ShortGameMgr").GetComponent<ShortGameMgr>();
            return m_this;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        m_this = this;
    }
   
    /// <summary>
    /// Objects are found by their scene names, so the ball and follow objects must keep those exact
    /// names. The ball is initialized before the first StartShot places it.
    /// </summary>
    void Start()
    {   
        ResistUI(ShortGameUI.Instance);
        m_sBall = GameObject.Find("ShorGameball").GetComponent<ShortGameBall>() ;
        m_fp = GameObject.Find("BallPositon").GetComponent<FollwPosition>();
        m_sBall.InitBall();
        SetEditButton();
        StartShot(E_SHORT_DIST.M_30);


    }
    /// <summary>
    /// Moves the ball to the current pair's start point. The hole moves only when it is more than
    /// 0.1 away horizontally from the stored point, so a hole already in place is left untouched;
    /// the stored hole point is returned.
    /// </summary>
    private Vector3 LoadObjectPosition()
    {
        Vector3[] v3 = m_listPos[hole_index];
        m_sBall.transform.position = v3[0];
       if(UseFul.GetFlatDistance(m_hole.transform.position , v3[1]) >0.1f)
         m_hole.transform.position = v3[1];
        return v3[1];
    }

    GameObject ball_tail = null;
    



    /// <summary>
    /// 비거리 정보와 홀 위치를 입력받아 새로운 샷 준비
    /// </summary>
    /// <param name="dist"></param>
    public void StartShot(E_SHORT_DIST dist = E_SHORT_DIST.NONE)
    {
        // Destroys the previous shot's trail. NONE keeps the current pair, the current distance
        // advances to the next pair through LoadFile, and a different distance reloads from that
        // distance's file.
        if (ball_tail != null)
            DestroyImmediate(ball_tail);
        
        if(dist != E_SHORT_DIST.NONE)
            LoadFile(dist   );




        // Ball placement has to come before LookTarget and before m_startPos is read, because both
        // use the ball's new position.
        Vector3 hole_pos = LoadObjectPosition();
        
        m_startPos = m_sBall.transform.position;
        m_sBall.LookTarget(m_hole, hole_pos);
        m_fp.SetRotation(m_sBall.transform.eulerAngles);
        StartCoroutine(DelayStart());

        m_hitPos = m_startPos;            
        
        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_GAME_TEE);
        m_ui.Return_UI();
        
        m_eGStatus = ENUM_GAMESTATUS.STANDBY;
        isFirstBound = false;

        // Reapplies the PhysicConfig values at the start of every shot.
        ApplyAllPhysics();

    }
    private IEnumerator DelayStart()
    {
        yield return new WaitForSeconds(0.3f);
        ShortGameUI.Instance.ShowHoleDistInfo( true);
    }



  

   

    protected override void FindObject()
    {
        base.FindObject();

        if (m_hole == null)
            m_hole = FindObjectOfType<MakeHole>();
    }
    /// <summary>
    /// In STANDBY the sensor state machine runs every frame. During LAUNCH the UI receives the flat
    /// distance from the hit position and whether the ball has landed.
    /// </summary>
    protected override void Update()
    {
        base.Update();

        if (m_eGStatus == ENUM_GAMESTATUS.STANDBY)
        {
            SensorData.Instance.StatusMachine();

            if( Input.GetKeyDown(KeyCode.Alpha1))
            {
                StartShot(E_SHORT_DIST.M_10);
            }
            if (Input.GetKeyDown(KeyCode.Alpha2))
            {                
                StartShot(E_SHORT_DIST.M_20);
            }
            if (Input.GetKeyDown(KeyCode.Alpha3))
            {
                StartShot(E_SHORT_DIST.M_30);
            }
            if (Input.GetKeyDown(KeyCode.Alpha4))
            {
                StartShot(E_SHORT_DIST.M_40);
            }
            if (Input.GetKeyDown(KeyCode.Alpha5))
            {
                StartShot(E_SHORT_DIST.M_50);
            }
        }
         
        else if (m_eGStatus == ENUM_GAMESTATUS.LAUNCH)
        {
            double apprdist = UseFul.GetFlatDistance(m_hitPos, m_ball.transform.position);
            m_ui.UpdateBallDistance(apprdist, isFirstBound, true);

        }
         
    }
    public override void Update_FirstBound()
    {
        base.Update_FirstBound();
       
    }

 


    st_LaunchInfo LaunchInfo;
    /// <summary>
    /// v holds direction in x, inclination in y and speed in z, matching SphereToVector(speed,
    /// angle, inc). LaunchInfo keeps v before any change, so the camera choice sees the original
    /// inclination. If the downward raycast from this component's position hits the Green layer,
    /// v.y is zeroed and the ball leaves flat. Ball.StartBall uses only the z of the spin vector,
    /// so side spin sets the ball's spin and back spin does not.
    /// </summary>
    public override void Launch_ball
        (
        Vector3 v,
        float back_spin,
        float side_spin
        )
    {
        LaunchInfo = default(st_LaunchInfo);
        LaunchInfo.launch = v;
        LaunchInfo.bSpin = back_spin;
        LaunchInfo.sSpin = side_spin;
        RaycastHit hit;
        int layerMask = (1 << LayerMask.NameToLayer("Ball")) + (1 << LayerMask.NameToLayer("Default"));
        if (Physics.Raycast(transform.position, Vector3.down, out hit, layerMask))
        {
            if (LayerMask.LayerToName(hit.transform.gameObject.layer) == "Green")
            {
                v.y = 0f;
            }

        }
       
        m_eGStatus = ENUM_GAMESTATUS.LAUNCH;
        m_fp.bRotateApply = false;

        ShortGameUI.Instance.Launch_UI( true);

        CreateTail();
        m_sBall.StartBall(Ball.SphereToVector(v.z, v.x, v.y), new Vector3(back_spin, 0, side_spin));
        CallBack();

        Debug.Log("Launch: " + v + "  BSpin:" + back_spin + "   SSpin:" + side_spin );
        

    }

    public void ApplyAllPhysics()
    {
        ApplyPhysics(PhysicConfig.GetPhysics());
    }
    public void CallBack()
    {
        StartCoroutine(CameraWalking());
    }


    /// <summary>
    /// Waits one frame before reading the ball's simulate_stoppingPoint. The special cuts apply
    /// only over Green, on shots starting more than 29 from the hole that stop within 7 of it, with
    /// launch inclination above 12. For example, a 32 m shot stopping 1 m from the hole at 15
    /// degrees plays start look, top follow and hole look one second apart. Random.Range(0, 2)
    /// yields 0 or 1, giving the even chance; every other case uses bird follow.
    /// </summary>
    IEnumerator CameraWalking()
    {
        yield return null;
        Vector3 StoppingPoint = m_sBall.simulate_stoppingPoint;



        float bal_dist = UseFul.GetFlatDistance(m_hitPos, m_hole.transform.position);
        float hole_dist = UseFul.GetFlatDistance(StoppingPoint,m_hole.transform.position) ;


        int layerMask = (1 << LayerMask.NameToLayer("Ball")) + (1 << LayerMask.NameToLayer("Default"));
        if (Physics.Raycast(StoppingPoint, Vector3.down, out RaycastHit hit, layerMask))
        {
            /// 오버헤드 뷰 테스트
            if (LayerMask.LayerToName(hit.transform.gameObject.layer) == "Green" && bal_dist > 29f && hole_dist < 7f)
            {
                ///  볼이 홀에 근접시 보여지는 카메라
                if (Vector3.Distance(StoppingPoint, GetHole().transform.position) < 1.5f &&
                    LaunchInfo.launch.y > 12f)
                {
                    CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_START_LOOK);
                    yield return new WaitForSeconds(1f);
                    CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_TOP_FOLLOW);
                    yield return new WaitForSeconds(1f);
                    CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_HOLE_LOOK);
                }
                else
                {
                    ///50 확률로  그린위로 볼이 넘어서면 보여줌
                    if (UnityEngine.Random.Range(0, 2) == 1 && LaunchInfo.launch.y > 12f)
                    {
                        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_START_LOOK);
                        yield return new WaitForSeconds(1f);
                        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_TOP_FOLLOW);
                    }
                    else
                        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_BIRD_FOLLOW, 1f);
                }



            }
                
            else
               
                CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_BIRD_FOLLOW, 1f);

        }
        else
            CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_BIRD_FOLLOW, 1f);

    }

    /// <summary>
    /// Parented at local zero so the trail follows the ball; StartShot destroys it before the next
    /// shot.
    /// </summary>
    void CreateTail()
    {
        ball_tail = Instantiate(Resources.Load("Prefab/Ball_Tail")) as GameObject;
        ball_tail.transform.parent = m_ball.transform;
        ball_tail.transform.localPosition = Vector3.zero;
    }
    
    
    
    public override void StopBall()
    {
        StartCoroutine(DelayStop());
    }
    /// <summary>
    /// Waits 1 s, or 2 s when the ball rests within 2 of the hole, plus 1 s more if it holed out. A
    /// holed ball near the cup therefore waits 3 s before StartShot moves to the next pair.
    /// </summary>
    IEnumerator DelayStop()
    {
        float wait_time = 1f;
        if(UseFul.GetFlatDistance(m_ball.transform.position, m_hole.transform.position) < 2f )
            wait_time = 2f;

        yield return new WaitForSeconds(wait_time);
        /// 공이 홀인시
        if (m_ball.HoleIn)
        {
            yield return new WaitForSeconds(1f);
        }

        /// 공 원위치 


        CinemachinManager.Instance.Return_Cam();
        StartShot(dist_index);
    } 
    /// <summary>
    /// Only a change of distance reads the file, and dist_index starts at NUM so the first call
    /// always loads. The first line is skipped, then lines are read in pairs, ball position then
    /// hole position, each as text, a colon and x,y,z; "a:1,0,2" and "b:3,0,30" make one entry. The
    /// same distance advances hole_index and wraps to 0 after the last entry. Read or parse errors
    /// are logged, and entries added before the error stay in the list.
    /// </summary>
    protected void LoadFile(E_SHORT_DIST dist)
    {
        // The file name is the enum's integer value followed by m.txt, under Approach in
        // StreamingAssets.
        string text_path = Application.streamingAssetsPath + "/Approach/" + ((int)dist).ToString() + "m.txt";
        if (dist_index != dist)
        {
            m_listPos.Clear();
            hole_index = 0;
            dist_index = dist;
            try
            {
                string[] read_data = File.ReadAllLines(text_path);
                int line_num = 0;
                char[] trimChars = new char[] { ' ', '\t' };
                read_data[line_num] = read_data[line_num].Trim(trimChars);


                line_num++;

                for (; line_num < read_data.Length; line_num++)
                {
                    string[] data = read_data[line_num].Split(':');
                    Vector3[] v3 = new Vector3[2];
                    string[] pos = data[1].Split(',');
                    v3[0] = new Vector3(float.Parse(pos[0]),float.Parse(pos[1]),float.Parse(pos[2]));
                    line_num++;
                    string[] hole_pos = read_data[line_num].Split(':')[1].Split(',');
                    v3[1] = new Vector3(float.Parse(hole_pos[0]), float.Parse(hole_pos[1]), float.Parse(hole_pos[2]));
                    m_listPos.Add(v3);
                }
                hole_max = m_listPos.Count;

            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }
        else
        {
            hole_index++;
            if (hole_index >= m_listPos.Count)
                hole_index = 0;

        }

    }


}

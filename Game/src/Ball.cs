/*
 * Drives a physics golf ball. StartBall applies a launch velocity and spin to the Rigidbody.
 * Collision callbacks detect the first ground contact and report it to GolfMgr. After that,
 * FixedUpdate waits for the body to sleep, and ResetBall then freezes it and records its resting
 * place as the next start. Hole contact toggles HoleIn, CheckOB resets the ball a second after it
 * is found above an OB surface, and SphereToVector turns speed, direction and inclination into the
 * launch vector StartBall expects.
 */
using Cinemachine;
using UnityEngine;
using UnityEngine.Events;

public class Ball : MonoBehaviour
{
    protected Rigidbody rb;
    public bool IsMove = false;

    protected bool m_bPhysicMove = false;
    protected MakeHole m_hole;
    protected Vector3 m_start_pos;
    protected Quaternion m_start_qua;
    protected bool m_bFirstBound = false;
    protected GolfMgr m_golf;
    bool IsHole = false;
    protected float m_fLaunchTime;
        int m_land_index = 0;
    int m_PathCount = 0;
    bool m_bObCheck = false;
    protected float m_fMoveCycle = 0;  /// 주기
   
   

   

    /// <summary>
    /// Needs InitBall to have cached the Rigidbody first. s is the launch velocity in the ball's
    /// own frame, and of a only the z component affects the physics.
    /// </summary>
    public void StartBall(Vector3 s, Vector3 a)
    {
        IsMove = true;
        SetLandData(rb, s, a);
        m_bPhysicMove = true;

    }

    public Vector3 StartPos()
    {
        return m_start_pos;
    }
    public Quaternion StartQuat()
    {
        return m_start_qua;
    }
    
    private void Start()
    {
        InitBall();
    }

    public bool HoleIn {  get { return IsHole; } }

    public void InitBall()
    {
        rb = GetComponent<Rigidbody>();
        m_start_pos = transform.position;           
        m_start_qua = transform.rotation;
        m_golf = FindObjectOfType<GolfMgr>();       
    }

    
    /// <summary>
    /// m_fLaunchTime accumulates physics time while the ball is moving; FirstBound compares it
    /// against 0.02 s.
    /// </summary>
    protected virtual void FixedUpdate()
    {
        if (!IsMove)
            return;
        m_fLaunchTime += Time.deltaTime;
        CheckStop();
    }
    private int stay_count = 0;
   public float simulate_high = 0 ;
   public float simulate_htime = 0 ;
   public float simulate_ctime = 0 ;
   public float simulate_stime = 0 ;
  public Vector3 simulate_stoppingPoint = Vector3.zero;
   public Vector3 simulate_carry  = Vector3.zero;

    public GameObject Cubu1;
    public GameObject Cubu2;
    public GameObject Cubu3;
    private Vector3 m_PredictStartPos;
 
   
    public ForceMode FoceModeTest = ForceMode.VelocityChange;
    /// <summary>
    /// With the default VelocityChange mode, s is an immediate velocity change along the ball's
    /// local axes. Side spin a.z is scaled by 1/1000 into a spin about the local up axis, so a.z =
    /// 2500 gives 2.5 rad/s. Gravity and rotation are re-enabled here because ResetBall freezes
    /// rotation.
    /// </summary>
    void SetLandData(Rigidbody r,Vector3 s, Vector3 a,bool log = false)
    {
        r.useGravity = true;
        r.freezeRotation = false;
        r.isKinematic = false;
        a.x = 0;
        r.AddRelativeForce(s,FoceModeTest);
        r.AddRelativeTorque(Vector3.up * ( a.z / 1000f),FoceModeTest);

        Vector3 spin =  new Vector3(0 , 0 , a.z / 1000f);
        if(log)
            Debug.Log("Index : " + m_land_index + " -   SetLandData:" + s + "SpinData: " + spin + " -  position:" + r.gameObject.transform.position);


    }
    /// <summary>
    /// Never resets before the first ground contact, so a ball in flight is left alone even if its
    /// body reports sleeping.
    /// </summary>
    protected virtual void CheckStop()
    {
        if (!IsMove || !m_bFirstBound)
            return;

        if (rb.IsSleeping())
        {
            ResetBall();

        }

        

        
    }
    /// <summary>
    /// Casts straight down from the ball. Over an OB-layer surface it stops the camera and
    /// schedules ResetBall by name one second later.
    /// </summary>
    public void CheckOB()
    {
        RaycastHit hit;

        // 발사체 발사
        if (Physics.Raycast(transform.position, Vector3.down, out hit))
        {
            if (hit.transform.gameObject.layer == LayerMask.NameToLayer("OB"))
            {
                CinemachinManager.Instance.StopCamera();
                Invoke("ResetBall", 1f);
                m_bObCheck = true;
                Debug.Log("OB Shot");
            }
        }
    }


    /// <summary>
    /// Clears motion and per-shot flags. m_start_pos takes the resting position, so StartPos
    /// reports where the next shot begins; IsHole is not cleared here.
    /// </summary>
    public virtual void ResetBall()
    {
        /// 리지드바디 리셋
        rb.ResetCenterOfMass();
        rb.ResetInertiaTensor();
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        rb.freezeRotation = true;
        IsMove = false;
        stay_count = 0;
        m_bFirstBound = false;
        m_bObCheck = false;
        m_start_pos = transform.position;
    }
    

    
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("OnTriggerEnter:" + other.gameObject.name);
    }
    /// <summary>
    /// A NaN or infinite speed becomes 0, which yields a zero vector. CO falls from 1 at speeds up
    /// to 2 to 0 at speeds of 5 and above, and the inclination is multiplied by 1 + CO, so slow
    /// shots leave steeper. For example, speed 3.5 gives CO = 0.5, turning a 20 degree inclination
    /// into a 30 degree upward tilt. That tilted forward vector is then turned by angle about the
    /// vertical, and its length stays vel.
    /// </summary>
    public static Vector3 SphereToVector(float vel, float angle, float inc)
    {
        /// 무효 gof 수신시 공이 날라가는 문제 수정
        if (float.IsNaN(vel))
        {
            vel = 0;
        }

        if (float.IsInfinity(vel))
        {
            vel = 0;
        }


        float CO = 1 - Mathf.Max(0, Mathf.Min(1, (vel - 2) / 3));
        Quaternion yrot = Quaternion.Euler(0, angle, 0);
        return yrot * Quaternion.Euler(-inc * (1 + CO), 0, 0) * new Vector3(0, 0, vel);

    }


    /// <summary>
    /// Contacts before 0.02 s of accumulated launch time are ignored, so a touch at the moment of
    /// launch does not count as landing.
    /// </summary>
    void FirstBound()
    {
        if (m_fLaunchTime <= 0.02f)
            return;
        m_bFirstBound = true;  /// 바닥에 닿음
        

        if (m_golf == null)
            m_golf = FindObjectOfType<GolfMgr>();

        m_golf.Update_FirstBound();
    }
    /// <summary>
    /// Contacts with other balls and with instantiated copies (names containing "Clone") are
    /// ignored. Only the first contact of a moving ball counts as the landing. On a Bunker surface
    /// that contact sets drag to 100 so the ball stops quickly, and the angle between the reversed
    /// velocity and the contact normal is logged.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Ball"))
            return;
        if (gameObject.name.Contains("Clone"))
            return;
       
        if (IsMove && !m_bFirstBound)
        {
            if (LayerMask.LayerToName(collision.gameObject.layer) == "Bunker")
            {
                /// 벙커에 닿으면 속도 줄임
                rb.drag = 100;
            }
            FirstBound();

            Vector3 n = collision.contacts[0].normal;
            float angle = Vector3.Angle(-rb.velocity, n);

            Debug.Log("입사각: " + angle);
        }

        if (LayerMask.LayerToName(collision.gameObject.layer) == "Hole")
        {
            IsHole = true;
        }
    }
    /// <summary>
    /// A ball that starts out rolling may never get a fresh landing contact. The second stay
    /// callback while moving and not yet landed therefore counts as the first bound; ResetBall sets
    /// stay_count back to 0.
    /// </summary>
    protected virtual void OnCollisionStay(Collision collision)
    {
        if (gameObject.name.Contains("Clone"))
            return;
        
        if (IsMove)
        {
            stay_count++;
            if (stay_count == 2 && !m_bFirstBound)
            {
                
                Debug.Log("굴러가는공이라는 얘기");
                FirstBound();
                

            }

        }
    }
    /// <summary>
    /// Leaving the hole while still moving clears HoleIn, so a ball that rolls back out is not
    /// counted.
    /// </summary>
    private void OnCollisionExit(Collision collision)
    {
        if (IsMove)
        {
            if (LayerMask.LayerToName(collision.gameObject.layer) == "Hole")
            {
                IsHole = false;
            }
        }
    }
}

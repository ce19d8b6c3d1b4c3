/*
 * Base class for the game modes. Awake finds the ball and the hole and records where the ball
 * starts. Every shot enters through a Launch_ball overload and ends in the three-argument virtual,
 * which subclasses override; here it does nothing. StopBall waits one frame, then ReTurn_Status
 * puts the ball back at m_hitPos and sets the status to STANDBY. ResistUI must run before any
 * method that touches m_ui. ApplyPhysics copies one physics record into gravity, the ball's
 * rigidbody and the materials of the surface colliders.
 */
using System.Collections;
using NetworkManager.Resource;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the game modes: the ball, the hole, the UI, the game status and the shot's path counters.
/// </summary>
public class GolfMgr : MonoBehaviour
{
    /// <summary>
    /// Btn_Launch reads these fields into v[0..4] in this order: x, y, z, back spin, side spin.
    /// </summary>
    private static readonly string[] EDIT_FIELDS = { "Enter_x", "Enter_y", "Enter_z", "Enter_bSpine", "Enter_sSpine" };
    /// <summary>
    /// This order must match the friction and bounce arrays in ApplyPhysics. For example, a
    /// collider on the "Bunker" layer gets index 2, so it takes BunkerFriction and BunkerBounce.
    /// </summary>
    private static readonly string[] SURFACES = { "Green", "Rough", "Bunker", "Fairway", "Apron" };

    protected Ball m_ball;
    protected MakeHole m_hole;
    protected UImgr m_ui;
    public GameObject m_edit;
    public Vector3 m_hitPos;
    protected Vector3 m_startPos;
    /// <summary>
    /// Starts at READY, not STANDBY, so SensorStatus ignores the sensor until the first
    /// ReTurn_Status.
    /// </summary>
    protected ENUM_GAMESTATUS m_eGStatus = ENUM_GAMESTATUS.READY;
    protected bool isFirstBound;
    protected bool isFirstApax;
    protected int m_PathCount;
    protected int m_PathLength;
    protected int m_LandingIndex;
    protected int m_ApaxIndex;
    protected double m_Apax;
    protected byte club_type;

    protected virtual void Awake()
    {
        FindObject();
    }

    protected virtual void FindObject()
    {
        m_ball = FindObjectOfType<Ball>();
        m_hole = FindObjectOfType<MakeHole>();
        if (m_ball != null)
            m_startPos = m_ball.transform.position;
    }

    protected virtual void Update()
    {
        // The E key shows or hides the manual shot panel.
        if (Input.GetKeyDown(KeyCode.E) && m_edit != null)
            m_edit.SetActive(!m_edit.activeSelf);
    }

    public void ResistUI(UImgr ui)
    {
        m_ui = ui;
    }

    /// <summary>
    /// The manual shot panel: typed direction (x), launch angle (y), speed (z) and spins, sent by Launch.
    /// </summary>
    public void SetEditButton()
    {
        if (m_edit == null)
            return;
        // Old listeners are removed first, so calling this again does not make one click launch
        // several shots.
        m_edit.transform.Find("Launch").GetComponent<Button>().onClick.RemoveAllListeners();
        m_edit.transform.Find("Launch").GetComponent<Button>().onClick.AddListener(Btn_Launch);
        m_edit.SetActive(false);
    }

    private void Btn_Launch()
    {
        float[] v = new float[EDIT_FIELDS.Length];
        // If a field fails to parse, TryParse leaves its slot at 0, so an empty field launches
        // with 0.
        for (int i = 0; i < EDIT_FIELDS.Length; i++)
            float.TryParse(m_edit.transform.Find(EDIT_FIELDS[i]).GetComponent<InputField>().text, out v[i]);
        // Face angle is always 0 for a typed shot.
        Launch_ball(new Vector3(v[0], v[1], v[2]), v[3], v[4], 0);
    }

    /// <summary>
    /// Ready for the next shot.
    /// </summary>
    public void ReTurn_Status()
    {
        // The ball goes back to m_hitPos, not to m_startPos.
        m_ball.transform.position = m_hitPos;
        m_eGStatus = ENUM_GAMESTATUS.STANDBY;
        m_ui.Return_UI();
        isFirstBound = false;
        isFirstApax = false;
        // The path counter is cleared so the next shot's trajectory starts counting again.
        m_PathCount = 0;
        CinemachinManager.Instance.Set_CineCam(E_CAM_TYPE.E_START_LOOK);
    }

    public byte ClubType
    {
        set
        {
            // Setting the same club again does nothing. club_type starts at 0, so setting 0 first
            // never reaches ChangeClub or the club name UI.
            if (value != club_type)
                ChangeClub(value);
        }
    }

    protected virtual void ChangeClub(byte v)
    {
        club_type = v;
        m_ui.SetClubName(v);
    }

    public virtual void Launch_ball(Vector3 v, float back_spin, float side_spin)
    {
    }

    public virtual void Launch_ball(Vector3 v, float back_spin, float side_spin, float face_angle)
    {
        Launch_ball(v, back_spin, side_spin);
    }

    /// <summary>
    /// data: direction, launch angle, speed, side spin, back spin, rifle spin.
    /// </summary>
    public virtual void Launch_ball(double[] data, IntegratedOptionData option)
    {
        // The array holds side spin before back spin, so data[4] and data[3] are swapped here to
        // match the parameter order (back, side).
        Launch_ball(new Vector3((float)data[0], (float)data[1], (float)data[2]), (float)data[4], (float)data[3]);
    }

    public void Launch_ball(double[] data, int shotType, E_UNIT_TYPES unit)
    {
        IntegratedOptionData option = IntegratedOptionData.Default();
        // The ShotTypeInt setter indexes a four-entry table, so a shotType outside 0..3 throws.
        option.ShotTypeInt = shotType;
        if (unit == E_UNIT_TYPES.MilesPerHour)
            data[2] /= UnitConverter.MPH;
        Launch_ball(data, option);
    }

    public virtual void Update_FirstBound()
    {
        isFirstBound = true;
        m_ui.FirstBound_UI();
    }

    protected virtual IEnumerator Stop_Ball()
    {
        // Waits one frame before resetting for the next shot.
        yield return null;
        ReTurn_Status();
    }

    public virtual void StopBall()
    {
        StartCoroutine(Stop_Ball());
    }

    public Ball GetBall()
    {
        return m_ball;
    }

    public MakeHole GetHole()
    {
        return m_hole;
    }

    public ENUM_GAMESTATUS GetGameStatus()
    {
        return m_eGStatus;
    }

    /// <summary>
    /// The launch monitor's swing status as the ready / not-ready marks, while a shot is awaited.
    /// </summary>
    public void SensorStatus(int status)
    {
        // Swing status is ignored unless a shot is being awaited.
        if (m_eGStatus != ENUM_GAMESTATUS.STANDBY)
            return;
        if (status == (int)ENUM_SWING_STATUS.READY || status == (int)ENUM_SWING_STATUS.SWING_READY)
            m_ui.Set_Ready();
        else
            m_ui.Set_NotReady();
    }

    public void ApplyPhysics(st_Physic p)
    {
        // Gravity acts on y only, so a value such as -9.81 pulls down.
        Physics.gravity = new Vector3(0, p.Gravity, 0);
        Rigidbody rb = m_ball.GetComponent<Rigidbody>();
        rb.drag = p.Drag;
        rb.mass = p.Mass;
        rb.angularDrag = p.AngularDrag;
        SetMaterial(m_ball.GetComponent<Collider>(), p.BallFriction, p.BallBounce);

        float[] friction = { p.GreenFriction, p.RoughFriction, p.BunkerFriction, p.FairwayFriction, p.ApronFriction };
        float[] bounce = { p.GreenBounce, p.RoughBounce, p.BunkerBounce, p.FairwayBounce, p.ApronBounce };
        foreach (Collider c in FindObjectsOfType<Collider>())
        {
            // Colliders on any layer not in SURFACES are skipped. This includes the ball's own
            // layer, whose material is set just above.
            int i = System.Array.IndexOf(SURFACES, LayerMask.LayerToName(c.gameObject.layer));
            if (i >= 0)
                SetMaterial(c, friction[i], bounce[i]);
        }
    }

    private static void SetMaterial(Collider c, float friction, float bounce)
    {
        if (c == null)
            return;
        // A collider with no material gets a new one before its values are set.
        if (c.material == null)
            c.material = new PhysicMaterial();
        c.material.dynamicFriction = friction;
        c.material.staticFriction = friction;
        c.material.bounciness = bounce;
    }
}

/*
 * Runs a test rig for the sensor ball. An edit panel of input fields and a Launch button builds a
 * launch velocity and spin, passes them to SensorBall, and returns the ball to its start spot
 * after it settles. Start finds the position follower and the ball, records the start position,
 * wires the panel and calls StartShot. SensorBall calls StopBall when it sleeps; this unparents
 * the trail and restarts the shot after two seconds. Update also handles debug keys for time
 * scale, frame rate and panel visibility.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SensorPhysic : MonoBehaviour, ICallback
{
    private SensorBall m_ball;
    private FollwPosition m_fp;
    private Vector3 m_startPos;
    private Vector3 m_StartAngle;
    public GameObject m_edit;
    public GameObject m_tail;
    protected float m_edit_x = 0;
    protected float m_edit_y = 0;
    protected float m_edit_z = 0;
    protected float m_edit_bSpin = 0;
    protected float m_edit_sSpin = 0;
    int m_JBIndex;
    bool isFirstBound;
    public bool m_IsFullPath;
    Vector3[] m_BallPath;
    GameObject m_ball_tail;//轨迹尾巴
    bool isMove;
    int m_PathCount;
    int m_RollPathCount;
    bool isLoading;
    public void CallBack()
    {

    }
    public virtual void SetEditButton()
    {
        if (m_edit == null)
            return;
        // Listeners are removed before each add, so calling SetEditButton again registers no
        // duplicates; the panel then starts hidden.
        m_edit.transform.Find("Enter_x").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
        m_edit.transform.Find("Enter_x").GetComponent<InputField>().onValueChanged.AddListener(Input_x);
        m_edit.transform.Find("Enter_y").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
        m_edit.transform.Find("Enter_y").GetComponent<InputField>().onValueChanged.AddListener(Input_y);
        m_edit.transform.Find("Enter_z").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
        m_edit.transform.Find("Enter_z").GetComponent<InputField>().onValueChanged.AddListener(Input_z);
        m_edit.transform.Find("Enter_bSpine").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
        m_edit.transform.Find("Enter_bSpine").GetComponent<InputField>().onValueChanged.AddListener(Input_bSpin);
        m_edit.transform.Find("Enter_sSpine").GetComponent<InputField>().onValueChanged.RemoveAllListeners();
        m_edit.transform.Find("Enter_sSpine").GetComponent<InputField>().onValueChanged.AddListener(Input_sSpin);
        m_edit.transform.Find("Launch").GetComponent<Button>().onClick.RemoveAllListeners();
        m_edit.transform.Find("Launch").GetComponent<Button>().onClick.AddListener(Btn_Launch);
        m_edit.SetActive(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        m_fp = GameObject.Find("BallPosition").GetComponent<FollwPosition>();
        m_ball = Object.FindObjectOfType<SensorBall>();
        // The start position is captured only here, so every StartShot returns the ball to where
        // it stood when the scene started.
        m_startPos = m_ball.transform.position;
        SetEditButton();
        StartShot();
    }
    public void StartShot()
    {
        m_ball.transform.position = m_startPos;
        // Each shot turns the ball 90 degrees about Y and copies that rotation to the follower
        // before ResetBall makes the body kinematic again.
        m_ball.transform.eulerAngles = new Vector3(0, 90, 0);
        isFirstBound = false;
        m_fp.SetRotation(m_ball.transform.eulerAngles);
        m_ball.ResetBall();
    }
    public void StopBall()
    {
        StartCoroutine(DelayStop());
    }
    public void Update_FirstBound()
    {
    }
    IEnumerator DelayStop()
    {
        // The trail is unparented so it stays where the ball stopped instead of jumping back with
        // it.
        if (m_ball_tail != null)
            m_ball_tail.transform.parent = null;
        // WaitForSeconds uses scaled time, so at the 0.01 time scale that Z sets, the two-second
        // wait lasts about 200 real seconds.
        yield return new WaitForSeconds(2);
        StartShot();
    }

    public virtual void Input_x(string x)
    {
        // TryParse sets its output to 0 when parsing fails, so invalid text stores 0.
        float.TryParse(x, out m_edit_x);
        Debug.Log(m_edit_x);
    }

    public virtual void Input_y(string y)
    {
        float.TryParse(y, out m_edit_y);
    }
    public virtual void Input_z(string z)
    {
        float.TryParse(z, out m_edit_z);
    }

    public virtual void Input_bSpin(string spin)
    {
        float.TryParse(spin, out m_edit_bSpin);
    }

    public virtual void Input_sSpin(string spin)
    {
        float.TryParse(spin, out m_edit_sSpin);
    }
    public virtual void Btn_Launch()
    {
        float x = 0;
        // The values are read again from the fields' text rather than from the m_edit_* fields; an
        // empty or invalid field counts as 0.
        float.TryParse(m_edit.transform.Find("Enter_x").GetComponent<InputField>().text, out x);
        float y = 0;
        float.TryParse(m_edit.transform.Find("Enter_y").GetComponent<InputField>().text, out y);
        float z = 0;
        float.TryParse(m_edit.transform.Find("Enter_z").GetComponent<InputField>().text, out z);
        float bSpin = 0;
        float.TryParse(m_edit.transform.Find("Enter_bSpine").GetComponent<InputField>().text, out bSpin);
        float sSpin = 0;
        float.TryParse(m_edit.transform.Find("Enter_sSpine").GetComponent<InputField>().text, out sSpin);
        Vector3 speed = new Vector3(x, y, z);
        m_ball_tail = Instantiate(m_tail);
        m_ball_tail.transform.parent = m_ball.transform;
        m_ball_tail.transform.localPosition = Vector3.zero;
        // The fields go to SphereToVector in the order z, x, y. bSpin and sSpin become the x and z
        // spin components, which SensorBall scales by 1/1000.
        m_ball.SetLandData(Ball.SphereToVector(speed.z, speed.x, speed.y), new Vector3(bSpin, 0, sSpin));
    }
    protected virtual void Update()
    {
        EditKey();
    }

    protected virtual void EditKey()
    {
        if (Input.GetKeyDown(KeyCode.Z))     //时间停止
        {
            // Z switches between 1% speed and normal speed; any time scale other than 0.01 becomes
            // 0.01 on the first press.
            Time.timeScale = (Time.timeScale == 0.01f) ? 1f : 0.01f;
            Debug.Log("timeScale:" + Time.timeScale);
        }
        if (Input.GetKeyDown(KeyCode.Return))
        {
        }
        if (Input.GetKeyDown(KeyCode.KeypadEnter))
        {
        }
        if (Input.GetKeyDown(KeyCode.KeypadMinus))//帧率下降
        {
            // Each press lowers or raises the target frame rate by one frame per second.
            Application.targetFrameRate--;
        }
        if (Input.GetKeyDown(KeyCode.KeypadPlus)) //帧率增加
        {
            Application.targetFrameRate++;
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            // E shows or hides the edit panel.
            m_edit.SetActive(!m_edit.activeSelf);
        }
    }
}

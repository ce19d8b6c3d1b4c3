/*
 * Pops up a ball speed box and an apex box, each with a unit-formatted value, and hides each again
 * after a given time. SetSpeed and SetApex show their box, write the value and start a DelayFunc
 * coroutine that calls DisableSpeed or DisableApex. The handle is kept so a newer call can stop
 * the older hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SpeedApex : UI_Base
{
    private enum E_GO
    {
        Speed,Apex,NUM
    }
    private enum E_TEXT
    {
        Speed, Speed_Value, Apex, Apex_Value,
        NUM
    }

    public float speed_time;
    public float apex_time;

    // The pending hides, stopped when a new value is shown so it stays its full time.
    private Coroutine m_speedHide;
    private Coroutine m_apexHide;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    protected override void UI_Path()
    {
        base.UI_Path();

        m_go = new GameObject[(int)E_GO.NUM];
        m_text = new Text[(int)E_TEXT.NUM];
        m_text[(int)E_TEXT.Speed] = transform.Find("Speed/Center/BallSpeed").GetComponent<Text>();
        m_text[(int)E_TEXT.Speed_Value] = transform.Find("Speed/Center/Value").GetComponent<Text>();
        m_text[(int)E_TEXT.Apex] = transform.Find("Apex/Center/BallApex").GetComponent<Text>();
        m_text[(int)E_TEXT.Apex_Value] = transform.Find("Apex/Center/Value").GetComponent<Text>();

        m_go[(int)E_GO.Speed] = transform.Find("Speed").gameObject;
        m_go[(int)E_GO.Apex] = transform.Find("Apex").gameObject;
    }

    /// <summary>
    /// during_time counts from the latest call. SetSpeed(v, 3) at 0 s and again at 2 s hides the
    /// box at 5 s, not 3 s.
    /// </summary>
    public void SetSpeed(float v,float during_time)
    {
        m_go[(int)E_GO.Speed].SetActive(true);
        m_text[(int)E_TEXT.Speed_Value].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BallSpeed),v);
        if (m_speedHide != null)
            StopCoroutine(m_speedHide);
        m_speedHide = StartCoroutine(DelayFunc(DisableSpeed, during_time));
    }
    public void SetApex(float v, float during_time)
    {
        m_go[(int)E_GO.Apex].SetActive(true);
        m_text[(int)E_TEXT.Apex_Value].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Apex),v);
        if (m_apexHide != null)
            StopCoroutine(m_apexHide);
        m_apexHide = StartCoroutine(DelayFunc(DisableApex, during_time));
    }

    /// <summary>
    /// Run by DelayFunc, these only hide the box and leave the value text as it is.
    /// </summary>
    void DisableSpeed()
    {
        m_go[(int)E_GO.Speed].SetActive(false);
    }
    void DisableApex()
    {
        m_go[(int)E_GO.Apex].SetActive(false);
    }
}

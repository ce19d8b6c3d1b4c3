/*
 * Lets the player step a target distance with left and right buttons and moves a target transform
 * along z to match. Awake wires the three buttons and caches the texts and the Active panel, which
 * starts hidden. SetDist writes the label and moves m_Target, and Btn_Ok hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TargetOption : UI_Base
{
    private enum E_TEXT
    {
        CLUB, E_DIST,
        NUM
    }

    public Transform m_Target;

    private float m_shift = 5f;
    private float m_fMaxDist = 350;//m
    private float m_fMinDist = 50;

    private float m_TargetDist = 0;
    private GameObject m_Active;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// Does not call base.Awake, so UI_Path is called here after the listeners are added.
    /// </summary>
    protected override void Awake()
    {
        transform.Find("Active/Btn_Left").GetComponent<Button>().onClick.AddListener(() => { Btn_Left(); });
        transform.Find("Active/Btn_Reft").GetComponent<Button>().onClick.AddListener(() => { Btn_Right(); });
        transform.Find("Active/Btn_Ok").GetComponent<Button>().onClick.AddListener(() => { Btn_Ok(); });
        UI_Path();
    }

    protected override void UI_Path()
    {
        m_text = new Text[(int)E_TEXT.NUM];
        m_text[(int)E_TEXT.CLUB] = transform.Find("Active/Club").GetComponent<Text>();
        m_text[(int)E_TEXT.E_DIST] = transform.Find("Active/Dist").GetComponent<Text>();
        m_Active = transform.Find("Active").gameObject;
        m_Active.SetActive(false);
    }

    /// <summary>
    /// Shows or hides the panel, then redraws the label with the stored distance.
    /// </summary>
    public void SetClubData(bool IsUI = true)
    {
        ShowUI(IsUI);
        SetDist(m_TargetDist);
    }

    public void SetDist(float dist)
    {
        m_text[(int)E_TEXT.E_DIST].text = UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), dist);
        // A distance of 0, the starting value, updates the label but leaves the target where it
        // is.
        if (dist > 0)
            m_Target.position = new Vector3(m_Target.position.x, m_Target.position.y, dist);
    }

    /// <summary>
    /// Only the lower bound applies here: from the start value 0, the first press gives max(-5, 50)
    /// = 50.
    /// </summary>
    void Btn_Left()
    {
        m_TargetDist = Mathf.Max(m_TargetDist - m_shift, m_fMinDist);
        SetDist(m_TargetDist);
    }
    void Btn_Right()
    {
        // From 0, 0 + 5 = 5 is clamped up to 50, and at 350 further presses stay at 350.
        m_TargetDist = Mathf.Clamp(m_TargetDist + m_shift, m_fMinDist, m_fMaxDist);
        SetDist(m_TargetDist);
    }

    void Btn_Ok()
    {
        ShowUI(false);
    }
    public void ShowUI(bool show)
    {
        if (m_Active == null)
        {
            UI_Path();
        }
        m_Active.SetActive(show);
    }
}

/*
 * Shows a shot analysis panel with seven labels: run, carry, ball speed, launch angle, launch
 * direction, back spin and side spin. UI_Path caches the Animator and the label Text components,
 * then fills each label with a unit-only string. ShowAnalysys plays the "up" or "down" animation
 * and, when showing, writes five launch values from the array. UpdateBallDistance refreshes carry
 * and run during flight, and UpdateBallDistanceTemp puts "--" in both.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Analysys : UI_Base
{
    /// <summary>
    /// Slots into m_text, with NUM as the array length. A new label needs an entry before NUM and a
    /// lookup in UI_Path.
    /// </summary>
    private enum E_TEXT
    {
        ANALYZER_RUN,
        ANALYZER_CARRY,
        ANALYZER_SPEED,
        ANALYZER_INC,
        ANALYZER_AZIMUTH,
        ANALYZER_BSPIN,
        ANALYZER_SSPIN,
        NUM,
    }

    protected Animator m_ani_parameter;

    protected override void UI_Path()
    {
        m_ani_parameter = GetComponent<Animator>();
        m_text = new Text[(int)E_TEXT.NUM];
        m_text[(int)E_TEXT.ANALYZER_RUN] = transform.Find("Back/Distance").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_CARRY] = transform.Find("Back/Carry").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_SPEED] = transform.Find("Back/BallSpeed").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_INC] = transform.Find("Back/Height").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_AZIMUTH] = transform.Find("Back/Angle").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_BSPIN] = transform.Find("Back/Backspin").GetComponent<Text>();
        m_text[(int)E_TEXT.ANALYZER_SSPIN] = transform.Find("Back/Sidespin").GetComponent<Text>();


        // Before any shot, each label shows the string GetUnit builds from the option key alone,
        // with no value.
        m_text[(int)E_TEXT.ANALYZER_RUN].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance));
        m_text[(int)E_TEXT.ANALYZER_CARRY].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry));
        m_text[(int)E_TEXT.ANALYZER_SPEED].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BallSpeed));
        m_text[(int)E_TEXT.ANALYZER_AZIMUTH].text =
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.LaunchDirection));
        m_text[(int)E_TEXT.ANALYZER_INC].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.LaunchAngle));
        m_text[(int)E_TEXT.ANALYZER_BSPIN].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BackSpin));
        m_text[(int)E_TEXT.ANALYZER_SSPIN].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.SideSpin));
    }

    // Start is called before the first frame update
    void Start()
    {
        UI_Path();
    }


    /// <summary>
    /// When show is true, launch_data must hold at least five entries: 0 direction, 1 angle, 2
    /// speed, 3 side spin and 4 back spin, each cast to float. With show false the array is not
    /// read, so null is allowed.
    /// </summary>
    public virtual void ShowAnalysys(bool show, double[] launch_data = null)
    {
        // Lazy setup covers calls that arrive before this object's Awake, such as the one from
        // UImgr's UI_Path, since Unity does not fix Awake order across objects.
        if (m_ani_parameter == null)
        {
            UI_Path();
        }
        m_ani_parameter.Play(show ? "up" : "down");

        if (!show) return;
        
        m_text[(int)E_TEXT.ANALYZER_AZIMUTH].text = UseFul.GetUnit(
            ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.LaunchDirection), (float)launch_data[0]);
        m_text[(int)E_TEXT.ANALYZER_INC].text = UseFul.GetUnit(
            ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.LaunchAngle), (float)launch_data[1]);
        m_text[(int)E_TEXT.ANALYZER_SPEED].text = UseFul.GetUnit(
            ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BallSpeed), (float)launch_data[2]);
        // Both spin values pass an extra argument 0 to GetUnit, unlike the three values above.
        m_text[(int)E_TEXT.ANALYZER_SSPIN].text = UseFul.GetUnit(
            ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.SideSpin), (float)launch_data[3], 0);
        m_text[(int)E_TEXT.ANALYZER_BSPIN].text = UseFul.GetUnit(
            ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.BackSpin), (float)launch_data[4], 0);
    }
    /// <summary>
    /// Carry stops updating once firstBound is true, so it keeps the last distance sent before the
    /// first bounce, while run keeps following dist. For example, calls with 180 (false) and then
    /// 195 (true) leave carry at 180 and run at 195.
    /// </summary>
    public void UpdateBallDistance(double dist, bool firstBound)
    {
        if (!firstBound)
        {
            m_text[(int)E_TEXT.ANALYZER_CARRY].text = 
              UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.Carry),dist);
        }
        m_text[(int)E_TEXT.ANALYZER_RUN].text = 
            UseFul.GetUnit(ClientManager.GetOptionDataTranslate(E_STRING_TO_DATA.TotalDistance), dist);
    }

    public void UpdateBallDistanceTemp()
    {
        m_text[(int)E_TEXT.ANALYZER_CARRY].text = "--";
        m_text[(int)E_TEXT.ANALYZER_RUN].text = "--";
    }
}

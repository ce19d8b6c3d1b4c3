/*
 * Provides a panel of sliders for ball and course-surface physics values that are loaded from
 * PhysicConfig and written back to its text file. On first start it finds each named slider child
 * and attaches a UI_SliderPhysic to it; each time the panel is enabled it reloads the file and
 * refreshes the sliders. Confirm reads every slider into a new st_Physic, saves it to the file,
 * and passes it to the scene's GolfMgr. Cancel only hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Physics : MonoBehaviour
{
    /// <summary>
    /// The enum values index m_uiPhysics, and NUM sizes the array. A new parameter needs an entry
    /// here, a slider lookup in UI_Path, and matching lines in BtnApply and ApplyValueUI.
    /// </summary>
    private enum E_PhysicList
    {
        E_Gravity,
        E_Drag,
        E_Mass,
        E_AngularDrag,
        E_BallFriction,
        E_BallBounce,
        E_GreenFriction,
        E_GreenBounce,
        E_RoughFriction,
        E_RoughBounce,
        E_BunkerFriction,
        E_BunkerBounce,
        E_FairwayFriction,
        E_FairwayBounce,
        E_ApronFriction,
        E_ApronBounce,
        NUM
    }

    /// <summary>
    /// Holds the values read from the file on the most recent enable; BtnApply builds a separate
    /// struct and does not update this one.
    /// </summary>
    private st_Physic m_ph;
    /// <summary>
    /// Stays null until Start runs UI_Path, which is how OnEnable tells the first activation apart
    /// from later ones.
    /// </summary>
    private UI_SliderPhysic[] m_uiPhysics;

    //-------------------------------------------
    private void OnEnable()
    {
        // On first activation OnEnable runs before Start, while the sliders do not exist yet, so
        // the null check skips the refresh here and UI_Path fills the sliders instead. On every
        // later reopen the file is reread, so any unsaved slider edits are discarded.
        m_ph = PhysicConfig.GetPhysics();
        if (m_uiPhysics != null)
        {
            ApplyValueUI();
        }
    }

    //-------------------------------------------
    void Start()
    {
        UI_Path();
        // "Confirm" and "Cancle" must match the child names in the panel hierarchy exactly, or
        // Find returns null and the listener setup throws.
        transform.Find("Confirm").GetComponent<Button>().onClick.AddListener(() => BtnApply());
        transform.Find("Cancle").GetComponent<Button>().onClick.AddListener(() => BtnCancle());
    }

    /// <summary>
    /// Reads every slider in enum order into a new struct, then saves it and applies it. The panel
    /// stays open afterwards.
    /// </summary>
    private void BtnApply()
    {
        Debug.Log("BtnApply");
        st_Physic pActive = new st_Physic();
        pActive.Gravity = m_uiPhysics[(int)E_PhysicList.E_Gravity].GetValue();
        pActive.Drag = m_uiPhysics[(int)E_PhysicList.E_Drag].GetValue();
        pActive.Mass = m_uiPhysics[(int)E_PhysicList.E_Mass].GetValue();
        pActive.AngularDrag = m_uiPhysics[(int)E_PhysicList.E_AngularDrag].GetValue();
        pActive.BallFriction = m_uiPhysics[(int)E_PhysicList.E_BallFriction].GetValue();
        pActive.BallBounce = m_uiPhysics[(int)E_PhysicList.E_BallBounce].GetValue();
        pActive.GreenFriction = m_uiPhysics[(int)E_PhysicList.E_GreenFriction].GetValue();
        pActive.GreenBounce = m_uiPhysics[(int)E_PhysicList.E_GreenBounce].GetValue();
        pActive.RoughFriction = m_uiPhysics[(int)E_PhysicList.E_RoughFriction].GetValue();
        pActive.RoughBounce = m_uiPhysics[(int)E_PhysicList.E_RoughBounce].GetValue();
        pActive.BunkerFriction = m_uiPhysics[(int)E_PhysicList.E_BunkerFriction].GetValue();
        pActive.BunkerBounce = m_uiPhysics[(int)E_PhysicList.E_BunkerBounce].GetValue();
        pActive.FairwayFriction = m_uiPhysics[(int)E_PhysicList.E_FairwayFriction].GetValue();
        pActive.FairwayBounce = m_uiPhysics[(int)E_PhysicList.E_FairwayBounce].GetValue();
        pActive.ApronFriction = m_uiPhysics[(int)E_PhysicList.E_ApronFriction].GetValue();
        pActive.ApronBounce = m_uiPhysics[(int)E_PhysicList.E_ApronBounce].GetValue();

        // The file is written before GolfMgr is looked up, so the saved values persist even if the
        // apply step that follows does not run.
        PhysicConfig.SaveBallParam(pActive);
        GolfMgr golf = FindObjectOfType<GolfMgr>();
        golf.ApplyPhysics(pActive);
    }

    /// <summary>
    /// Only hides the panel. Because OnEnable reloads from the file, the next open shows the last
    /// saved values, not the edits made before Cancel.
    /// </summary>
    private void BtnCancle()
    {
        Debug.Log("BtnCancle");
        gameObject.SetActive(false);
    }

    //------------------------------------
    private void UI_Path()
    {
        // Adds a UI_SliderPhysic component to each slider object at runtime. Each path under
        // PhysicGrid must exist, or Find returns null and the .gameObject access throws.
        m_uiPhysics = new UI_SliderPhysic[(int)E_PhysicList.NUM];

        m_uiPhysics[(int)E_PhysicList.E_Gravity] = transform.Find("PhysicGrid/Slider_Gravity").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_Drag] = transform.Find("PhysicGrid/Slider_Drag").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_Mass] = transform.Find("PhysicGrid/Slider_Mass").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_AngularDrag] = transform.Find("PhysicGrid/Slider_AngularDrag").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_BallFriction] = transform.Find("PhysicGrid/Slider_BallFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_BallBounce] = transform.Find("PhysicGrid/Slider_BallBounce").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_GreenFriction] = transform.Find("PhysicGrid/Slider_GreenFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_GreenBounce] = transform.Find("PhysicGrid/Slider_GreenBounce").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_RoughFriction] = transform.Find("PhysicGrid/Slider_RoughFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_RoughBounce] = transform.Find("PhysicGrid/Slider_RoughBounce").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_BunkerFriction] = transform.Find("PhysicGrid/Slider_BunkerFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_BunkerBounce] = transform.Find("PhysicGrid/Slider_BunkerBounce").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_FairwayFriction] = transform.Find("PhysicGrid/Slider_FairwayFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_FairwayBounce] = transform.Find("PhysicGrid/Slider_FairwayBounce").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_ApronFriction] = transform.Find("PhysicGrid/Slider_ApronFriction").gameObject.AddComponent<UI_SliderPhysic>();
        m_uiPhysics[(int)E_PhysicList.E_ApronBounce] = transform.Find("PhysicGrid/Slider_ApronBounce").gameObject.AddComponent<UI_SliderPhysic>();

        // This call fills the sliders on first start, because OnEnable skipped its refresh while
        // m_uiPhysics was still null.
        ApplyValueUI();
    }

    /// <summary>
    /// Runs right after the components were added in UI_Path, before their own Start has run, so it
    /// relies on SetValue setting up its slider and input field itself.
    /// </summary>
    private void ApplyValueUI()
    {
        m_uiPhysics[(int)E_PhysicList.E_Gravity].SetValue(m_ph.Gravity);
        m_uiPhysics[(int)E_PhysicList.E_Drag].SetValue(m_ph.Drag);
        m_uiPhysics[(int)E_PhysicList.E_Mass].SetValue(m_ph.Mass);
        m_uiPhysics[(int)E_PhysicList.E_AngularDrag].SetValue(m_ph.AngularDrag);
        m_uiPhysics[(int)E_PhysicList.E_BallFriction].SetValue(m_ph.BallFriction);
        m_uiPhysics[(int)E_PhysicList.E_BallBounce].SetValue(m_ph.BallBounce);
        m_uiPhysics[(int)E_PhysicList.E_GreenFriction].SetValue(m_ph.GreenFriction);
        m_uiPhysics[(int)E_PhysicList.E_GreenBounce].SetValue(m_ph.GreenBounce);
        m_uiPhysics[(int)E_PhysicList.E_RoughFriction].SetValue(m_ph.RoughFriction);
        m_uiPhysics[(int)E_PhysicList.E_RoughBounce].SetValue(m_ph.RoughBounce);
        m_uiPhysics[(int)E_PhysicList.E_BunkerFriction].SetValue(m_ph.BunkerFriction);
        m_uiPhysics[(int)E_PhysicList.E_BunkerBounce].SetValue(m_ph.BunkerBounce);
        m_uiPhysics[(int)E_PhysicList.E_FairwayFriction].SetValue(m_ph.FairwayFriction);
        m_uiPhysics[(int)E_PhysicList.E_FairwayBounce].SetValue(m_ph.FairwayBounce);
        m_uiPhysics[(int)E_PhysicList.E_ApronFriction].SetValue(m_ph.ApronFriction);
        m_uiPhysics[(int)E_PhysicList.E_ApronBounce].SetValue(m_ph.ApronBounce);
    }
}

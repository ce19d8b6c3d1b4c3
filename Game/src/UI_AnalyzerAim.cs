/*
 * Analysis panel variant that only caches its Animator and plays "up" or "down", ignoring
 * launch_data and setting no labels.
 */
using UnityEngine;

public class UI_AnalyzerAim : UI_Analysys
{
    protected override void UI_Path()
    {
        m_ani_parameter = GetComponent<Animator>();
    }
    public override void ShowAnalysys(bool show, double[] launch_data = null)
    {
        if (m_ani_parameter == null)
        {
            UI_Path();
        }
        m_ani_parameter.Play(show ? "up" : "down");
    }
}

/*
 * Shows one of four grade objects, with grade 0 "Perpect", 1 "Excellent", 2 "Great" and 3
 * "GoodJob".
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Grade : UI_Base
{
    public virtual void ShowResult(int grade)
    {

    }
}

public class UI_GradeResult : UI_Grade
{
    protected override void UI_Path()
    {
        m_go = new GameObject[4];
        m_go[0] = transform.Find("Perpect").gameObject;
        m_go[1] = transform.Find("Excellent").gameObject;
        m_go[2] = transform.Find("Great").gameObject;
        m_go[3] = transform.Find("GoodJob").gameObject;
    }
  
    public override void ShowResult(int grade)
    {
        // Lazy setup for calls made before Awake has run.
        if(m_go == null)
        {
            UI_Path();
        }
        if (grade >= m_go.Length)
        {
            Debug.LogError("ShotGrade error" + grade.ToString());
        }
        // Deactivating first means SetActive(true) re-enables the object even if it was already
        // on, so a repeated grade plays again.
        m_go[grade].SetActive(false);
        m_go[grade].SetActive(true);
    }
}

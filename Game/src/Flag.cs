/*
 * Hides every child of the flag while the ball is within 1 unit by UseFul.GetFlatDistance, and
 * shows them again once it is farther away; the ball is looked up only once, at Start.
 */
using UnityEngine;

public class Flag : MonoBehaviour
{
    public GameObject m_ball = null;
    Transform[] m_child;
    // Start is called before the first frame update
    void Start()
    {
       m_ball =  FindObjectOfType<Ball>().gameObject;
        m_child = GetComponentsInChildren<Transform>();
    }

    // Update is called once per frame
    void Update()
    {
        if (m_ball == null)
            return;
        if (UseFul.GetFlatDistance(transform.position, m_ball.transform.position) < 1)
            ShowChildObject(false);
        else
            ShowChildObject(true);
        
    }

    /// <summary>
    /// GetComponentsInChildren includes the flag's own Transform, so that entry is skipped to keep
    /// this object active.
    /// </summary>
    void ShowChildObject(bool show)
    {
        for(int i = 0;i < m_child.Length; i ++)
        {
            if (m_child[i] != transform)
                m_child[i].gameObject.SetActive(show);
        }
    }
}

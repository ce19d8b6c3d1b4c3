using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// UI의 최상위 베이스
public class UI_Base : MonoBehaviour
{
    protected Text[] m_text;
    protected Image[] m_image;
    protected GameObject[] m_go;

    protected delegate void DG_dealy();
    protected DG_dealy dgDealdy;

    protected virtual void Awake()
    {
        UI_Path();
    }
    protected virtual void UI_Path()
    {
    }
    protected IEnumerator DealyFuc(DG_dealy dg, float dealy_time)
    {
        yield return new WaitForSeconds(dealy_time);
        dg();
    }
    public virtual void NotifyText()
    {

    }
}

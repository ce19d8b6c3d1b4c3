/*
 * Base for the UI panels. Awake calls the virtual UI_Path so each subclass caches its children,
 * and DelayFunc runs a callback after a delay as a coroutine.
 */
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

    protected delegate void DG_delay();
    protected DG_delay dgDelay;

    protected virtual void Awake()
    {
        UI_Path();
    }
    protected virtual void UI_Path()
    {
    }
    protected IEnumerator DelayFunc(DG_delay dg, float delay_time)
    {
        yield return new WaitForSeconds(delay_time);
        dg();
    }
    public virtual void NotifyText()
    {

    }
}

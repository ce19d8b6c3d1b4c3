/*
 * Spawns particle prefabs picked by enum index from the inspector arrays, skipping empty slots.
 * One tail is tracked at a time: ShowTail attaches it to a transform, and DestroyTail shrinks it
 * over 1 s, destroys it after 1 s and forgets it. ShowCollion places a collision effect at a world
 * point under this manager and destroys it after 1 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectManager : Singleton<EffectManager>
{
    public GameObject[] m_tail;
    public GameObject[] m_collision;

    private GameObject m_curtail;

    public void ShowTail(Transform t, E_PARTICLETAIL e)
    {
        if (m_tail[(int)e] == null) return;

        m_curtail = Instantiate(m_tail[(int)e]);

        m_curtail.SetActive(true);
        m_curtail.transform.parent = t;
        m_curtail.transform.localPosition = Vector3.zero;
    }

    public void DestroyTail()
    {
        if (m_curtail == null) return;

        StartCoroutine(DisableTail(m_curtail));
        StartCoroutine(DestroyObject(m_curtail, 1));
        m_curtail = null;
    }

    IEnumerator DisableTail(GameObject go)
    {
        float time = 1.0f;

        while (time > 0)
        {
            time -= Time.deltaTime;

            // The scale equals the time left, so it falls evenly from 1 to 0 over one second.
            go.transform.localScale = new Vector3(time, time, time);

            yield return null;
        }

        go.transform.localScale = Vector3.zero;
    }

    public void ShowCollion(Vector3 v, E_PARTICLECOLLISION e, float Scale = 1.0f)
    {
        if (m_collision[(int)e] == null) return;

        GameObject go = Instantiate(m_collision[(int)e]);

        go.SetActive(true);
        go.transform.position = v;

        go.transform.parent = transform;

        StartCoroutine(DestroyObject(go, 1));
    }

    IEnumerator DestroyObject(GameObject go, float time = 0)
    {
        yield return new WaitForSeconds(time);

        DestroyImmediate(go);
    }

}

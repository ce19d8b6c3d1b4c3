/*
 * Recomputes the distance from this object to m_target every frame, in edit mode as well as play
 * mode, and stores it in the serialized m_Dist field so it shows in the inspector. With m_bFix_Y
 * set, both heights are zeroed first, so only the horizontal distance counts.
 */
using UnityEngine;

[ExecuteInEditMode]
public class DistanceCheck : MonoBehaviour
{
    public Transform m_target;

    public bool m_bFix_Y;

    [SerializeField]
    private float m_Dist;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_target == null)
        {
            return;
        }
        Vector3 v1 = m_target.position;
        Vector3 v2 = transform.position;
        if (m_bFix_Y)
        {
            v1.y = 0;
            v2.y = 0;
        }
        m_Dist = Vector3.Distance(v1, v2);
    }
}

/*
 * Only holds inspector references to two scene objects; its Start and Update are empty.
 */
using UnityEngine;


public class ObjectControl : MonoBehaviour
{
    public GameObject m_board;
    public GameObject m_Qurter;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

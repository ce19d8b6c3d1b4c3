/*
 * Draws a red line in the Scene view every frame from start to end while both are set; normalizing
 * the direction and scaling it by the distance makes the line end exactly at end.
 */
using UnityEngine;

public class DebugRay : MonoBehaviour
{
    public Transform start;
    public Transform end;

    // Start is called before the first frame update
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
        if (start != null && end != null)
        {
            Vector3 dir = end.position - start.position;
            float range = Vector3.Distance(end.position, start.position);

            Debug.DrawRay(start.position, dir.normalized * range, Color.red);
        }
    }
}

using UnityEngine;

public class BallTest : MonoBehaviour
{
    private Rigidbody rb;
    public Transform t;
    bool IsMove;
    // Start is called before the first frame update
    void Start()
    {
        transform.LookAt(t);
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void Launch_ball(Vector3 v)
    {
        
    }
}

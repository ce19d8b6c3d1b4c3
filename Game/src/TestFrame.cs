/*
 * Sets a frame rate target for testing: pressing A asks Unity for 60 frames per second and
 * pressing B for 20, through Application.targetFrameRate.
 */
using UnityEngine;

public class TestFrame : MonoBehaviour
{

    void Start()
    {


    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.A))
        {
            Application.targetFrameRate = 60;
        }
        if (Input.GetKeyDown(KeyCode.B))
        {
            Application.targetFrameRate = 20;
        }
    }
}

/*
 * Turns the object with the mouse, scaled by speed and frame time, then copies the main camera's
 * pitch and yaw and sets roll to zero.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{
    private float MouseRotateSpeed = 80f;

    void Start()
    {

    }

    void Update()
    {
        float mouseX = Input.GetAxis("Mouse X") * MouseRotateSpeed * Time.deltaTime;
        float mouseY = Input.GetAxis("Mouse Y") * MouseRotateSpeed * Time.deltaTime;


        transform.Rotate(-mouseY, mouseX, 0);
        Vector3 camAngle = Camera.main.transform.eulerAngles;
        transform.eulerAngles = new Vector3(camAngle.x, camAngle.y, 0);


    }
}

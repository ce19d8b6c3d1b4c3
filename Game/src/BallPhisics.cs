/*
 * Unity component that polls the Return key each frame and ignores the result.
 */
using UnityEngine;


public class BallPhisics : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        Input.GetKeyDown(KeyCode.Return);
    }
}

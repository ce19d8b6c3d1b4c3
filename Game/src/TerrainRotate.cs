/*
 * Does nothing: its Start and Update bodies are empty.
 */
using UnityEngine;

public class TerrainRotate : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

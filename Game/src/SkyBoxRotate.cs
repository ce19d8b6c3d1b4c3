/*
 * Rotates the scene's skybox by setting its "_Rotation" property to 0.1 times the seconds elapsed,
 * so after 30 s the value is 3.
 */
using UnityEngine;

public class SkyBoxRotate : MonoBehaviour
{
    private Material skyboxMaterial;
    private float customTime;

    // Start is called before the first frame update
    void Start()
    {
        skyboxMaterial = RenderSettings.skybox;
    }

    // Update is called once per frame
    void Update()
    {
        customTime += Time.deltaTime;
        skyboxMaterial.SetFloat("_Rotation", customTime * 0.1f);
    }
}

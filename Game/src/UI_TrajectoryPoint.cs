/*
 * Places a child marker image over a view of the camera's render texture, at the texture pixel
 * where a world position lands. Start caches the marker, CheckApaxPoint shows and moves it, and
 * DisablePoint hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_TrajectoryPoint : UI_Base
{
    public Camera        worldCamera;
    public RenderTexture renderTexture;
    public Transform     t;

    private Image        m_Point;

    void Start()
    {
        UI_Path();
    }

    void UI_Path()
    {
        m_Point = transform.Find("Apax").GetComponent<Image>();
    }

    public void CheckApaxPoint(Vector3 pos)
    {
        if (worldCamera == null)
            return;

        GameObject apax = m_Point.gameObject;
        apax.SetActive(true);
        
        apax.transform.SetParent(t);


        Vector3 screenPoint       = worldCamera.WorldToScreenPoint(pos);
        // Screen pixels divided by camera size give 0 to 1 per axis, then scale to texture pixels:
        // (960, 540) on a 1920x1080 camera and a 512x256 texture gives (256, 128).
        Vector2 viewportPosition  = new Vector2(screenPoint.x / worldCamera.pixelWidth, screenPoint.y / worldCamera.pixelHeight);
        Vector2 texturePosition = new Vector2(viewportPosition.x * renderTexture.width, viewportPosition.y * renderTexture.height);

        apax.GetComponent<RectTransform>().anchoredPosition = texturePosition;


    }

    public void DisablePoint()
    {
        m_Point.gameObject.SetActive(false);
    }
}

/*
 * Places a landing-point marker on a UI drawn to a render texture. UpdatePos moves it to a world
 * position, and SetPastPoint turns it into a small white marker parented elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_LandingPoint : UI_Base
{
    private enum E_TEXT
    {
        Distance,
        BallFlight,
        Num
    }

    protected override void UI_Path()
    {
        m_text = new Text[(int)E_TEXT.Num];
        m_text[(int)E_TEXT.Distance] = transform.Find("Distance").GetComponent<Text>();
    }

    public void SetDistance(double dist = 0)
    {
        if (m_text == null)
        {
            UI_Path();
        }
    }

    public void SetPastPoint(Transform t)
    {
        m_text[(int)E_TEXT.Distance].text = "";

        Image img = GetComponent<Image>();
        img.color = Color.white;
        img.rectTransform.localScale = new Vector3(0.35f,0.35f,0.35f);
        img.transform.SetParent(t);
    }
    /// <summary>
    /// The world point goes to screen pixels, then to 0–1 by the camera's pixel size, then to
    /// texture pixels. For a 1920x1080 camera, pixel (960,540) gives (0.5,0.5), which becomes
    /// (512,256) on a 1024x512 texture.
    /// </summary>
    public void UpdatePos(Camera worldCamera, RenderTexture renderTexture, Vector3 pos)
    {
        Vector3 w2s = worldCamera.WorldToScreenPoint(pos);
        var viewPos = new Vector2(w2s.x / worldCamera.pixelWidth, w2s.y / worldCamera.pixelHeight);
        var uiPos = new Vector2(viewPos.x * renderTexture.width, viewPos.y * renderTexture.height);
        GetComponent<RectTransform>().anchoredPosition = uiPos;
    }
}

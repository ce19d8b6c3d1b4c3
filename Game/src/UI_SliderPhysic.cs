/*
 * Keeps a Slider and its child input field in sync in both directions: moving the slider rewrites
 * the text, and valid typed numbers move the slider. Unity clamps a slider's value to its min and
 * max range, so a typed number outside that range is pulled back to the limit, and the slider's
 * change event then rewrites the text to the clamped value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_SliderPhysic : MonoBehaviour
{
    private Slider m_slider;
    private InputField m_input;

    //-------------------------------------------------
    void Start()
    {
        UI_Path();
    }

    //---------------------------------
    private void UI_Path()
    {
        m_slider = GetComponent<Slider>();
        m_input = transform.Find("Text/InputField").GetComponent<InputField>();

        m_slider.onValueChanged.AddListener((a) => SliderChanged());
        m_input.onValueChanged.AddListener((a) => InputChanged());
        m_input.onEndEdit.AddListener((a) => InputEnd());
    }

    /// <summary>
    /// Can be called before Start, for example straight after AddComponent, so it looks up the
    /// slider and input field on demand when m_slider is still unset.
    /// </summary>
    public void SetValue(float v)
    {
        if (m_slider == null)
        {
            UI_Path();
        }
        m_slider.value = v;
        m_input.text = m_slider.value.ToString();
    }

    //--------------------------------------
    private void SliderChanged()
    {
        // Typed text that already reads as the slider's value, such as "1.0", is left as typed.
        float f;
        if (!float.TryParse(m_input.text, out f) || f != m_slider.value)
            m_input.text = m_slider.value.ToString();
    }
    /// <summary>
    /// Ignores empty text and text that ends in ".", and moves the slider to any other number
    /// without rewriting the text, so "1.0" stays while the user goes on to type "1.05".
    /// InputEnd formats the text when editing ends.
    /// </summary>
    private void InputChanged()
    {
        if (m_input.text.Length==0)
        {
            return;
        }
        float f;
        int length = m_input.text.Length - 1;
        if (m_input.text.Substring(length) != ".")
        {
            if(float.TryParse(m_input.text, out f))
            {
                m_slider.value = f;
            }
        }
    }
    /// <summary>
    /// When editing ends, text that cannot be parsed, including empty text, resets both the field
    /// and the slider to 0.
    /// </summary>
    private void InputEnd()
    {
        float f;
        if (float.TryParse(m_input.text, out f))
        {
            m_input.text = f.ToString();
            m_slider.value = f;
        }
        else
        {
            m_input.text = "0";
            m_slider.value = 0;
        }
    }
    public float GetValue()
    {
        return m_slider.value;
    }
}

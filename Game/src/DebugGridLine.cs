/*
 * Holds inspector settings for a grid, namely rows, columns, cell size, colour and a metre or yard
 * unit, together with the metre-to-yard factor. It draws nothing itself.
 */
using UnityEngine;

public class DebugGridLine : MonoBehaviour
{
    public const float MeterToYard = 1.09361f;
    public enum E_UNIT
    {
        Meter,
        Yard
    }

    public int row = 1;
    public int col = 1;
    
    public Vector2 size = Vector2.one;
    public Color color = Color.black;
    public E_UNIT m_unit;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

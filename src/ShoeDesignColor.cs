/*
 * Controls a painter from a public nine-color palette. Init enables multicolor painting over the
 * whole palette, and OnChangeColor switches between clearing, multicolor mode and single colors.
 */
using UnityEngine;

public class ShoeDesignColor : MonoBehaviour 
{
    public RenderTexturePainter _painter;

    public Color[] _arrayColor = new Color[] {
        new Color32(0xFF, 0x2F, 0x00, 0xFF),    // 0.
        new Color32(0xFE, 0xFF, 0x53, 0xFF),    // 1.
        new Color32(0xFF, 0xC2, 0x5F, 0xFF),    // 2.
        new Color32(0x16, 0xFF, 0x2A, 0xFF),    // 3.
        new Color32(0xFF, 0x7D, 0xFC, 0xFF),    // 4.
        new Color32(0xD0, 0x7D, 0xFF, 0xFF),    // 5.
        new Color32(0x8E, 0xEA, 0xFF, 0xFF),    // 6.
        new Color32(0x48, 0x77, 0xFF, 0xFF),    // 7.
        new Color32(0x00, 0x35, 0xC6, 0xFF),    // 8.
    };

    public void Init()
    {
        _painter.paintType = RenderTexturePainter.PaintType.Multicolor;
        _painter.paintColorful = _arrayColor;
    }

    /// <summary>
    /// Single-color indices run from 2 to 10: for example 4 selects entry 2, and 11 or more is
    /// ignored. ShoeDesignLogic calls this with 1 to restore multicolor mode when this tool is
    /// selected.
    /// </summary>
    public void OnChangeColor(int index)
    {
        if (index == 0)
        {
            _painter.ClearCanvas();
            return;
        }

        if (index == 1)
        {
            _painter.paintType = RenderTexturePainter.PaintType.Multicolor;
            _painter.paintColorful = _arrayColor;
            return;
        }
        index -= 2;

        if (index < 0 || index >= _arrayColor.Length)
            return;

        _painter.paintType = RenderTexturePainter.PaintType.Single;
        _painter.penColor = _arrayColor[index];
    }
}

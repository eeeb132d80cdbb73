/*
 * Drives a RenderTexturePainter from a fixed fourteen-color palette. Init puts the painter into
 * multicolor mode over the whole palette, and OnChangeColor turns a button index into clearing,
 * multicolor mode or a single palette color.
 */
using UnityEngine;

public class PhotographicPen : MonoBehaviour 
{	
    public RenderTexturePainter _painter;

    /// <summary>
    /// Handed to the painter as the multicolor palette; OnChangeColor reads entry index minus 2 for
    /// single-color mode.
    /// </summary>
    Color[] _arrayColor = new Color[] {
        new Color32(0x00, 0x9C, 0xFF, 0xFF),    // 0.
        new Color32(0xFF, 0x00, 0x12, 0xFF),    // 1.
        new Color32(0x48, 0x19, 0x05, 0xFF),    // 2.
        new Color32(0x00, 0xFF, 0xF6, 0xFF),    // 3.
        new Color32(0x00, 0x00, 0x00, 0xFF),    // 4.
        new Color32(0xFF, 0x00, 0xE4, 0xFF),    // 5.
        new Color32(0x00, 0x7B, 0x0F, 0xFF),    // 6.
        new Color32(0x9C, 0x00, 0xFF, 0xFF),    // 7.
        new Color32(0x1E, 0xFF, 0x00, 0xFF),    // 8.
        new Color32(0xFF, 0x90, 0x00, 0xFF),    // 9.
        new Color32(0xFF, 0xFC, 0x00, 0xFF),    // 10.
        new Color32(0xB8, 0xB8, 0xB8, 0xFF),    // 11.
        new Color32(0xFF, 0xFF, 0xFF, 0xFF),    // 12.
        new Color32(0x00, 0x2A, 0xFF, 0xFF),    // 13.
    };

    public void Init()
    {
        _painter.paintType = RenderTexturePainter.PaintType.Multicolor;
        _painter.paintColorful = _arrayColor;
    }

    /// <summary>
    /// Index 0 clears, 1 restores multicolor, and 2 to 15 select one color. For example 5 picks
    /// entry 3, while anything below 0 or above 15 leaves the painter unchanged.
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

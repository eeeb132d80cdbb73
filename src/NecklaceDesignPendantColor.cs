/*
 * Switches a RenderTexturePainter between clearing, multi-colour painting and single-colour
 * painting, using a fixed palette of eight colours.
 */
using System;
using UnityEngine;
#pragma warning disable 0168 // variable declared but not used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.


public class NecklaceDesignPendantColor : MonoBehaviour 
{
	public RenderTexturePainter _painter;

	public Color[] _arrayColor = new Color[]{
		new Color32(251,68,210,255),
		new Color32(251,255,30,255),
		new Color32(135,30,255,255),
		new Color32(120,200,255,255),
		new Color32(74,255,67,255),
		new Color32(246,30,23,255),
		new Color32(85,255,203,255),
		new Color32(2,42,241,255)
	};

    /// <summary>
    /// Starts the painter in colourful mode using the whole palette.
    /// </summary>
    public void Init()
    {

        this._painter.paintType = RenderTexturePainter.PaintType.Colorful;
        this._painter.paintColorful = this._arrayColor;
    }

	/// <summary>
	/// 0: clear all color
	/// 1: colorful
	/// 2 ~ (2 + this._arrayColor.Length-1); paint color
	/// </summary>
	/// <param name="index">Index.</param>
	public void OnChangeColor(int index)
	{
		if(index==0)
		{
			this._painter.ClearCanvas();
			return;
		}

		if(index==1)
		{
	        this._painter.paintType = RenderTexturePainter.PaintType.Colorful;
	        this._painter.paintColorful = this._arrayColor;
	        return;
		}

		// From index 2 upward, each index selects one palette colour: index 4 becomes 2 and picks
		// the third colour. Anything below 0 or past the palette after the shift is ignored, and
		// the painter's mode and colour stay unchanged.
		index -= 2;
		if(index<0 || index>=this._arrayColor.Length)
		{
			return;
		}
        this._painter.paintType = RenderTexturePainter.PaintType.Paint;
        this._painter.penColor = this._arrayColor[index];
	}

}

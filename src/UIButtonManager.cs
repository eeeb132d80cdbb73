using UnityEngine;

/// <summary>
/// The home screen's corner buttons, grouped so the UI kit can move them together.
/// </summary>
[System.Serializable]
public class UIButtonManager
{
	public RectTransform _btnPrivacyPolicy;
	public RectTransform _btnFacebook;
	public RectTransform _btnMute;
	public RectTransform _btnShop;
	public RectTransform _btnRateUs;
}

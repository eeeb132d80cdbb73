// Stand-in for the Unity engine's UI (UnityEngine.UI): Image, a UI sprite.
namespace UnityEngine.UI
{
	/// <summary>Shows a sprite (nothing is drawn); fillAmount is the filled part, 0 to 1.</summary>
	public class Image : MaskableGraphic
	{
		public Sprite sprite;

		[SerializeField]
		private float m_FillAmount = 1f;

		public float fillAmount
		{
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}

		/// <summary>Sizes the rect to the sprite's size in pixels (one canvas unit per sprite pixel).</summary>
		public void SetNativeSize()
		{
			if (sprite == null || rectTransform == null) return;
			Rect rect = sprite.rect;
			rectTransform.sizeDelta = new Vector2(rect.width, rect.height);
		}
	}
}

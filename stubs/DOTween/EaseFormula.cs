// Stand-in for DOTween (DG.Tweening): the ease formulas (Penner's equations).
using System;

namespace DG.Tweening
{
	/// <summary> Maps a linear progress 0..1 to the eased progress (Back eases overshoot). </summary>
	internal static class EaseFormula
	{
		/// <summary>
		/// Back eases always use this fixed overshoot here, unlike DOTween, where SetEase can pass
		/// a different overshoot value.
		/// </summary>
		const float BackOvershoot = 1.70158f;
		const float HalfPi = (float)(Math.PI / 2.0);

		public static float Evaluate(Ease ease, float t)
		{
			float s = BackOvershoot;
			switch (ease)
			{
				case Ease.Linear:
					return t;
				case Ease.InSine:
					return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine:
					return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine:
					return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad:
					return t * t;
				case Ease.OutQuad:
					return -t * (t - 2f);
				case Ease.InOutQuad:
					t *= 2f;
					if (t < 1f)
					{
						return 0.5f * t * t;
					}
					t -= 1f;
					return -0.5f * (t * (t - 2f) - 1f);
				case Ease.InBack:
					return t * t * ((s + 1f) * t - s);
				case Ease.OutBack:
					t -= 1f;
					return t * t * ((s + 1f) * t + s) + 1f;
				case Ease.InOutBack:
					s *= 1.525f;
					t *= 2f;
					if (t < 1f)
					{
						return 0.5f * (t * t * ((s + 1f) * t - s));
					}
					t -= 2f;
					return 0.5f * (t * t * ((s + 1f) * t + s) + 2f);
				default:
					return t;
			}
		}
	}
}

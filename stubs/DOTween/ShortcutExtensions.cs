// Stand-in for DOTween (DG.Tweening): the DO... shortcuts on engine objects, and DOKill.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	/// <summary>
	/// Each shortcut makes a tween whose target is the receiver; it reads its start value when it
	/// starts and writes the value each frame until the end value is reached.
	/// </summary>
	public static class ShortcutExtensions
	{
		#region Kill

		/// <summary> Kills the tweens whose target is this object (completing them first if asked); returns how many. </summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		#endregion

		#region RectTransform

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
				snapping ? (Func<Vector2, Vector2, float, Vector2>)LerpVector2Snapped : LerpVector2);
		}

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
		{
			return Make(target, () => target.anchoredPosition.x, v => {
				Vector2 pos = target.anchoredPosition;
				pos.x = v;
				target.anchoredPosition = pos;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
		{
			return Make(target, () => target.anchoredPosition.y, v => {
				Vector2 pos = target.anchoredPosition;
				pos.y = v;
				target.anchoredPosition = pos;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, LerpVector2);
		}

		#endregion

		#region Transform

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpVector3);
		}

		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localScale.x, v => {
				Vector3 scale = target.localScale;
				scale.x = v;
				target.localScale = scale;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration,
				snapping ? (Func<Vector3, Vector3, float, Vector3>)LerpVector3Snapped : LerpVector3);
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Make(target, () => target.localPosition.x, v => {
				Vector3 pos = target.localPosition;
				pos.x = v;
				target.localPosition = pos;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Make(target, () => target.localPosition.y, v => {
				Vector3 pos = target.localPosition;
				pos.y = v;
				target.localPosition = pos;
			}, endValue, duration, snapping ? (Func<float, float, float, float>)LerpFloatSnapped : LerpFloat);
		}

		/// <summary> Rotates to (or, for the Add modes, by) the given Euler angles. </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			if (mode == RotateMode.LocalAxisAdd)
			{
				// The added rotation turns about the object's own axes, after its start rotation.
				return Make(target, () => target.localRotation, q => target.localRotation = q, Quaternion.identity, duration,
					(start, end, t) => start * Quaternion.Euler(endValue * t));
			}
			if (mode == RotateMode.WorldAxisAdd)
			{
				return Make(target, () => target.rotation, q => target.rotation = q, Quaternion.identity, duration,
					(start, end, t) => Quaternion.Euler(endValue * t) * start);
			}
			Func<Vector3, Vector3, Vector3> fixEnd = null;
			if (mode == RotateMode.Fast)
			{
				fixEnd = ShortestEnd;
			}
			return Make(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), endValue,
				duration, LerpVector3, fixEnd);
		}

		/// <summary>
		/// Shakes the local rotation around its start: vibrato shakes a second, each up to strength degrees
		/// on every axis, fading to nothing at the end; randomness (0..180) is how far each shake may turn
		/// away from the opposite of the last one.
		/// </summary>
		public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
		{
			Vector3[] points = ShakePoints(duration, strength, vibrato, randomness);
			return Make(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), Vector3.zero,
				duration, (start, end, t) => start + ShakeOffset(points, t));
		}

		#endregion

		#region Colour, Fill, Text

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Make(target, () => target.color, c => target.color = c, endValue, duration, LerpColor);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return Make(target, () => target.color, c => target.color = c, endValue, duration, LerpColor);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return Make(target, () => target.color.a, a => {
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOFade(this Graphic target, float endValue, float duration)
		{
			return Make(target, () => target.color.a, a => {
				Color c = target.color;
				c.a = a;
				target.color = c;
			}, endValue, duration, LerpFloat);
		}

		public static Tweener DOFillAmount(this Image target, float endValue, float duration)
		{
			endValue = Mathf.Clamp01(endValue);
			return Make(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration, LerpFloat);
		}

		/// <summary> Types the new string over the old one: the typed part grows as the old part shrinks. </summary>
		public static Tweener DOText(this Text target, string endValue, float duration)
		{
			return Make(target, () => target.text ?? "", s => target.text = s, endValue ?? "", duration, LerpText);
		}

		#endregion

		#region Helpers

		static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> fixEnd = null)
		{
			TweenerCore<T> tween = new TweenerCore<T>(target, getter, setter, endValue, duration, lerp, fixEnd);
			DOTween.AddTween(tween);
			return tween;
		}

		static float LerpFloat(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		static Vector2 LerpVector2(Vector2 a, Vector2 b, float t)
		{
			return Vector2.LerpUnclamped(a, b, t);
		}

		static Vector3 LerpVector3(Vector3 a, Vector3 b, float t)
		{
			return Vector3.LerpUnclamped(a, b, t);
		}

		static Color LerpColor(Color a, Color b, float t)
		{
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		static string LerpText(string start, string end, float t)
		{
			t = Mathf.Clamp01(t);
			int typed = (int)Math.Round(end.Length * t);
			int kept = start.Length - (int)Math.Round(start.Length * t);
			string text = end.Substring(0, typed);
			if (kept > typed)
			{
				text += start.Substring(typed, kept - typed);
			}
			return text;
		}

		// Snapping variants: the values are rounded to whole units.
		static float LerpFloatSnapped(float a, float b, float t)
		{
			return Round(LerpFloat(a, b, t));
		}

		static Vector2 LerpVector2Snapped(Vector2 a, Vector2 b, float t)
		{
			Vector2 v = LerpVector2(a, b, t);
			return new Vector2(Round(v.x), Round(v.y));
		}

		static Vector3 LerpVector3Snapped(Vector3 a, Vector3 b, float t)
		{
			Vector3 v = LerpVector3(a, b, t);
			return new Vector3(Round(v.x), Round(v.y), Round(v.z));
		}

		static float Round(float f)
		{
			return (float)Math.Round(f);
		}

		/// <summary> The end angles moved by whole turns so each axis takes the short way (at most 180 degrees). </summary>
		static Vector3 ShortestEnd(Vector3 start, Vector3 end)
		{
			return new Vector3(start.x + WrapAngle(end.x - start.x), start.y + WrapAngle(end.y - start.y),
				start.z + WrapAngle(end.z - start.z));
		}

		static float WrapAngle(float angle)
		{
			angle %= 360f;
			if (angle > 180f)
			{
				angle -= 360f;
			}
			else if (angle < -180f)
			{
				angle += 360f;
			}
			return angle;
		}

		/// <summary> Offsets of the shake: zero at both ends, shakes between, each smaller than the last. </summary>
		static Vector3[] ShakePoints(float duration, float strength, int vibrato, float randomness)
		{
			int shakes = Math.Max(2, (int)(vibrato * duration));
			float spread = Mathf.Clamp(randomness, 0f, 180f) / 180f;
			Vector3[] points = new Vector3[shakes + 1];
			Vector3 dir = new Vector3(1f, 1f, 1f);
			for (int i = 1; i < shakes; i++)
			{
				// Each shake swings back against the last one, turned aside by up to the randomness.
				dir = new Vector3(Swing(dir.x, spread), Swing(dir.y, spread), Swing(dir.z, spread));
				points[i] = dir * (strength * (shakes - i) / shakes);
			}
			points[0] = Vector3.zero;
			points[shakes] = Vector3.zero;
			return points;
		}

		static float Swing(float last, float spread)
		{
			return Mathf.Clamp(-last + UnityEngine.Random.Range(-2f, 2f) * spread, -1f, 1f);
		}

		static Vector3 ShakeOffset(Vector3[] points, float t)
		{
			t = Mathf.Clamp01(t);
			int segments = points.Length - 1;
			float at = t * segments;
			int i = Math.Min((int)at, segments - 1);
			return Vector3.LerpUnclamped(points[i], points[i + 1], at - i);
		}

		#endregion
	}
}

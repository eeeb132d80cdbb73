// Stand-in for DOTween (DG.Tweening): the chained settings of tweens and the building of sequences.
namespace DG.Tweening
{
	/// <summary> Settings are meant to be chained right after a tween is made, before it starts. </summary>
	public static class TweenSettingsExtensions
	{
		#region Tween Settings

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t._ease = ease;
			return t;
		}

		/// <summary> loops: -1 = forever. </summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			return t.SetLoops(loops, t._loopType);
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t._parent != null)
			{
				return t;
			}
			t._loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
			t._loopType = loopType;
			return t;
		}

		public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
		{
			t._onStart = action;
			return t;
		}

		/// <summary> Fires after the last loop (never for an endless tween, nor when killed). </summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t._onComplete = action;
			return t;
		}

		/// <summary> Waits that long before starting; inside a sequence it shifts the tween on the timeline. </summary>
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t._parent != null || t._started)
			{
				return t;
			}
			t._delay = delay < 0f ? 0f : delay;
			return t;
		}

		/// <summary> Sets the target to the given value at once and tweens back to the value it had. </summary>
		public static T From<T>(this T t) where T : Tweener
		{
			if (!t._isFrom && !t._started)
			{
				t.SwapToFrom();
			}
			return t;
		}

		#endregion

		#region Sequence Building

		/// <summary> Places the tween at the end of the sequence. </summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.DoInsert(s._duration, t);
			return s;
		}

		/// <summary> Places the tween at the start of the item added last. </summary>
		public static Sequence Join(this Sequence s, Tween t)
		{
			s.DoInsert(s.LastInsertTime, t);
			return s;
		}

		/// <summary> Extends the sequence by an empty interval. </summary>
		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			s.DoAppendInterval(interval);
			return s;
		}

		/// <summary> A callback at the end of the sequence, fired when the playhead passes it. </summary>
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.DoInsertCallback(s._duration, callback);
			return s;
		}

		#endregion
	}
}

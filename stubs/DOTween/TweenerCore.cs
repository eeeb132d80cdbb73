// Stand-in for DOTween (DG.Tweening): a Tweener over a value type T read and written through delegates.
using System;

namespace DG.Tweening
{
	/// <summary> Tweens a T from its start value to an end value; the shortcuts build these. </summary>
	internal sealed class TweenerCore<T> : Tweener
	{
		readonly Func<T> _getter;
		readonly Action<T> _setter;
		// Value between start and end at a progress (not clamped, so eases may overshoot).
		readonly Func<T, T, float, T> _lerp;
		// Optional: adjusts the end value once the start is known (shortest rotation).
		readonly Func<T, T, T> _fixEnd;
		T _startValue;
		T _endValue;

		internal TweenerCore(object target, Func<T> getter, Action<T> setter, T endValue, float duration,
			Func<T, T, float, T> lerp, Func<T, T, T> fixEnd = null)
		{
			_target = target;
			_getter = getter;
			_setter = setter;
			_endValue = endValue;
			_duration = duration < 0f ? 0f : duration;
			_lerp = lerp;
			_fixEnd = fixEnd;
		}

		internal override void Startup()
		{
			if (!_isFrom)
			{
				_startValue = _getter();
			}
			if (_fixEnd != null)
			{
				_endValue = _fixEnd(_startValue, _endValue);
			}
		}

		internal override void Apply(float progress)
		{
			_setter(_lerp(_startValue, _endValue, progress));
		}

		internal override void SwapToFrom()
		{
			_isFrom = true;
			_startValue = _endValue;
			_endValue = _getter();
			_setter(_startValue);
		}
	}
}

// Stand-in for DOTween (DG.Tweening): a tween of one value of one target.
namespace DG.Tweening
{
	/// <summary> A tween that drives one value; the shortcuts (DOScale, DOFade, ...) return it. </summary>
	public abstract class Tweener : Tween
	{
		// Set by From(): the start value is given, not read when the tween starts.
		internal bool _isFrom;

		/// <summary> Writes the value at a progress (0 = start, 1 = end; beyond for overshoot and Incremental). </summary>
		internal abstract void Apply(float progress);

		/// <summary> From(): sets the target to the end value at once and makes its current value the end. </summary>
		internal abstract void SwapToFrom();

		internal override void RenderLoop(float from, float to, int loopIndex, bool jumped, bool silent)
		{
			RenderAt(loopIndex, to);
		}

		/// <summary> Renders the tween at a time across all its loops (used inside a sequence). </summary>
		internal void RenderAtTime(float time)
		{
			int loops = _loops < 0 ? 1 : _loops;
			if (_duration <= 0f)
			{
				RenderAt(loops - 1, 0f);
				return;
			}
			int loopIndex = (int)(time / _duration);
			if (loopIndex > loops - 1)
			{
				loopIndex = loops - 1;
			}
			RenderAt(loopIndex, time - loopIndex * _duration);
		}

		void RenderAt(int loopIndex, float position)
		{
			float linear = _duration > 0f ? position / _duration : 1f;
			if (linear > 1f)
			{
				linear = 1f;
			}
			bool backwards = _loopType == LoopType.Yoyo && loopIndex % 2 == 1;
			float eased = EaseFormula.Evaluate(_ease, backwards ? 1f - linear : linear);
			if (_loopType == LoopType.Incremental)
			{
				eased += loopIndex;
			}
			Apply(eased);
		}
	}
}

// Stand-in for DOTween (DG.Tweening): controlling a tween after it is made.
namespace DG.Tweening
{
	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween for good: with complete it first jumps to the end and fires OnComplete,
		/// without it no further callback fires. A tween inside a sequence is left to its sequence.
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t == null || t._parent != null)
			{
				return;
			}
			t.DoKill(complete);
			DOTween.RemoveTween(t);
		}
	}
}

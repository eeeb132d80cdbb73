// Stand-in for DOTween (DG.Tweening): how a looping tween repeats.
namespace DG.Tweening
{
	public enum LoopType
	{
		/// <summary> Each loop starts again from the start. </summary>
		Restart,
		/// <summary> Every other loop plays backwards. </summary>
		Yoyo,
		/// <summary> Each loop continues from where the last one ended (Tweeners only). </summary>
		Incremental
	}
}

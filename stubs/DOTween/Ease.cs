// Stand-in for DOTween (DG.Tweening): the ease names the game uses.
namespace DG.Tweening
{
	/// <summary> Ease curves, evaluated by formula in EaseFormula. </summary>
	public enum Ease
	{
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InBack,
		OutBack,
		InOutBack
	}
}

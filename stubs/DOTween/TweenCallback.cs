// Stand-in for DOTween (DG.Tweening): the callback type of OnStart, OnComplete and AppendCallback.
namespace DG.Tweening
{
	public delegate void TweenCallback();
}

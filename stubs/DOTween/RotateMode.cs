// Stand-in for DOTween (DG.Tweening): how DOLocalRotate reaches its end value.
namespace DG.Tweening
{
	public enum RotateMode
	{
		/// <summary> Shortest way on each axis (never beyond 180 degrees). </summary>
		Fast,
		/// <summary> Straight from the start angles to the end angles, whole turns included. </summary>
		FastBeyond360,
		/// <summary> Adds the end value as a rotation about the world axes. </summary>
		WorldAxisAdd,
		/// <summary> Adds the end value as a rotation about the object's own axes. </summary>
		LocalAxisAdd
	}
}

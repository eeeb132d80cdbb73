// Stand-in for Spine's Unity components (spine-unity): the skeleton drawn as a UI graphic.
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	/// <summary>
	/// A skeleton on a canvas; its tint is the Graphic colour. Each frame its AnimationState moves on by
	/// Time.deltaTime * timeScale. State and skeleton are made on first use, from skeletonData as it is then.
	/// </summary>
	public class SkeletonGraphic : MaskableGraphic
	{
		/// <summary>Placeholder for the missing skeleton art; the host fills it (slots, animations, events).</summary>
		public SkeletonData skeletonData = new SkeletonData();
		public float timeScale = 1f;

		AnimationState _state;
		Skeleton _skeleton;

		public AnimationState AnimationState
		{
			get
			{
				if (_state == null) _state = new AnimationState(skeletonData);
				return _state;
			}
		}

		public Skeleton Skeleton
		{
			get
			{
				if (_skeleton == null) _skeleton = new Skeleton(skeletonData ?? new SkeletonData());
				return _skeleton;
			}
		}

		void Update()
		{
			AnimationState.Update(Time.deltaTime * timeScale);
		}
	}
}

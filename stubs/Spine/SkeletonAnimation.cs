// Stand-in for Spine's Unity components (spine-unity): the skeleton component shown in the world.
using UnityEngine;

namespace Spine.Unity
{
	/// <summary>
	/// A skeleton in the world. Each frame its AnimationState moves on by Time.deltaTime * timeScale.
	/// State and skeleton are made on first use (another component's Awake may already ask for them),
	/// from skeletonData as it is then.
	/// </summary>
	public class SkeletonAnimation : MonoBehaviour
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

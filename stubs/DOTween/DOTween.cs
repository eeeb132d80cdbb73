// Stand-in for DOTween (DG.Tweening): creating sequences, killing by target, and the frame hook.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	/// <summary>
	/// Keeps the top-level tweens and steps them once a frame on EngineHost.Tick (hooked lazily by the
	/// first tween); EngineHost.OnReset drops them all.
	/// </summary>
	public static class DOTween
	{
		#region Tween List

		static readonly List<Tween> _tweens = new List<Tween>();
		static bool _hooked;

		#endregion

		#region Public API

		/// <summary> A new empty sequence; it plays from the next frame on. </summary>
		public static Sequence Sequence()
		{
			Sequence sequence = new Sequence();
			AddTween(sequence);
			return sequence;
		}

		/// <summary> Kills the top-level tweens whose target is that exact object; returns how many. </summary>
		public static int Kill(object target, bool complete = false)
		{
			int killed = 0;
			foreach (Tween tween in _tweens.ToArray())
			{
				if (tween._alive && tween._parent == null && ReferenceEquals(tween._target, target))
				{
					tween.DoKill(complete);
					killed++;
				}
			}
			return killed;
		}

		#endregion

		#region Engine Side

		internal static void AddTween(Tween tween)
		{
			if (!_hooked)
			{
				_hooked = true;
				EngineHost.Tick += Step;
				EngineHost.OnReset += Clear;
			}
			_tweens.Add(tween);
		}

		internal static void RemoveTween(Tween tween)
		{
			_tweens.Remove(tween);
		}

		/// <summary> One frame: each live top-level tween advances by dt; tweens made meanwhile wait a frame. </summary>
		static void Step(float dt)
		{
			foreach (Tween tween in _tweens.ToArray())
			{
				if (!tween._alive || tween._parent != null)
				{
					continue;
				}
				// Like safe mode: a tween on a destroyed object dies silently.
				if (tween.TargetDestroyed())
				{
					tween._alive = false;
					continue;
				}
				tween.Advance(dt);
			}
			_tweens.RemoveAll(t => !t._alive || t._parent != null);
		}

		static void Clear()
		{
			foreach (Tween tween in _tweens)
			{
				tween._alive = false;
			}
			_tweens.Clear();
			_hooked = false;
			EngineHost.Tick -= Step;
			EngineHost.OnReset -= Clear;
		}

		#endregion
	}
}

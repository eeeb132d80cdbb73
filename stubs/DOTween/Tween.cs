// Stand-in for DOTween (DG.Tweening): the base of tweens and sequences, with delay, loops and callbacks.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// A tween or a sequence. Top-level tweens are stepped by DOTween's frame hook; a tween inside a
	/// sequence is driven only by that sequence.
	/// </summary>
	public abstract class Tween
	{
		#region Settings

		internal object _target;
		internal float _duration;
		internal float _delay;
		internal int _loops = 1;
		internal LoopType _loopType = LoopType.Restart;
		internal Ease _ease = Ease.OutQuad;
		internal TweenCallback _onStart;
		internal TweenCallback _onComplete;
		internal Sequence _parent;

		#endregion

		#region Play State

		// False once killed or completed; a dead tween is never stepped again.
		internal bool _alive = true;
		internal bool _started;
		float _delayElapsed;
		int _loopIndex;
		float _loopPos;
		// The next render of the loop begins at a fresh head (first play or a Restart loop).
		bool _jumped = true;

		#endregion

		/// <summary> Captures start values when the tween starts (after its delay). </summary>
		internal abstract void Startup();

		/// <summary> Renders loop `loopIndex` with its playhead moving from `from` to `to`. </summary>
		internal abstract void RenderLoop(float from, float to, int loopIndex, bool jumped, bool silent);

		internal bool IsInfinite { get { return _loops < 0; } }

		/// <summary> Time of all loops together (one loop for infinite ones). </summary>
		internal float FullDuration { get { return _duration * (_loops < 0 ? 1 : _loops); } }

		/// <summary> True when the target is a destroyed engine object (Unity null). </summary>
		internal bool TargetDestroyed()
		{
			UnityEngine.Object target = _target as UnityEngine.Object;
			return (object)target != null && target == null;
		}

		/// <summary> Runs a callback; like safe mode, an exception in it is reported and play goes on. </summary>
		internal static void Fire(TweenCallback callback)
		{
			if (callback == null)
			{
				return;
			}
			try
			{
				callback();
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogError("Tween callback: " + e);
			}
		}

		/// <summary> Starts the tween if it has not started yet: start values, then OnStart. </summary>
		internal void EnsureStarted(bool silent)
		{
			if (_started)
			{
				return;
			}
			_started = true;
			Startup();
			if (!silent)
			{
				Fire(_onStart);
			}
		}

		/// <summary> One frame of a top-level tween: delay, start, then loop by loop up to dt. </summary>
		internal void Advance(float dt)
		{
			if (!_started)
			{
				if (_delayElapsed + dt < _delay)
				{
					_delayElapsed += dt;
					return;
				}
				dt -= _delay - _delayElapsed;
				_delayElapsed = _delay;
				EnsureStarted(false);
				if (!_alive)
				{
					return;
				}
			}

			while (true)
			{
				float left = _duration - _loopPos;
				if (dt < left)
				{
					float from = _loopPos;
					_loopPos += dt;
					bool jumped = _jumped;
					_jumped = false;
					RenderLoop(from, _loopPos, _loopIndex, jumped, false);
					return;
				}

				dt -= left;
				bool wasJumped = _jumped;
				_jumped = false;
				RenderLoop(_loopPos, _duration, _loopIndex, wasJumped, false);
				if (!_alive)
				{
					return;
				}

				if (!IsInfinite && _loopIndex + 1 >= _loops)
				{
					_loopPos = _duration;
					_alive = false;
					Fire(_onComplete);
					return;
				}

				_loopIndex++;
				_loopPos = 0f;
				_jumped = _loopType != LoopType.Yoyo;
				// A loop without length plays once per frame, so an endless one cannot hang the frame.
				if (_duration <= 0f)
				{
					return;
				}
			}
		}

		/// <summary> Jumps to the end of the last loop and fires OnComplete (not for endless loops). </summary>
		internal void Complete()
		{
			if (!_alive || IsInfinite)
			{
				return;
			}
			EnsureStarted(false);
			if (!_alive)
			{
				return;
			}
			int last = _loops - 1;
			float from = _loopIndex == last ? _loopPos : 0f;
			RenderLoop(from, _duration, last, _jumped || _loopIndex != last, true);
			_loopIndex = last;
			_loopPos = _duration;
			_alive = false;
			Fire(_onComplete);
		}

		/// <summary> Stops the tween; with complete it first jumps to the end and fires OnComplete. </summary>
		internal void DoKill(bool complete)
		{
			if (!_alive)
			{
				return;
			}
			if (complete)
			{
				Complete();
			}
			_alive = false;
		}
	}
}

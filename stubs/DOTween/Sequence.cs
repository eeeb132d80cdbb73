// Stand-in for DOTween (DG.Tweening): a timeline of tweens and callbacks played as one tween.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	/// <summary>
	/// Tweens and callbacks placed at times on one timeline. A frame's advance is split at every item's
	/// start and end, so even a long step passes through every callback and tween in time order. The
	/// timeline itself runs linearly (a sequence's own ease is not applied).
	/// </summary>
	public sealed class Sequence : Tween
	{
		#region Items

		/// <summary> A nested tween (Start..End) or a callback (at Start). </summary>
		sealed class Item
		{
			public float Start;
			public float End;
			public Tweener Tween;
			public TweenCallback Callback;
		}

		readonly List<Item> _items = new List<Item>();
		// Where Join puts the next tween: the start of the last item added.
		float _lastInsertTime;

		#endregion

		internal Sequence()
		{
		}

		#region Building

		internal void DoInsert(float atPosition, Tween tween)
		{
			Tweener tweener = tween as Tweener;
			if (tweener == null)
			{
				throw new NotSupportedException("Only tweens (not sequences) can be nested in a Sequence here.");
			}
			if (tweener._parent != null || !tweener._alive)
			{
				return;
			}
			// A nested tween's delay shifts it on the timeline; endless loops become one loop.
			atPosition += tweener._delay;
			tweener._delay = 0f;
			if (tweener._loops < 0)
			{
				tweener._loops = 1;
			}
			tweener._parent = this;
			DOTween.RemoveTween(tweener);

			Item item = new Item();
			item.Start = atPosition;
			item.End = atPosition + tweener.FullDuration;
			item.Tween = tweener;
			_items.Add(item);
			_lastInsertTime = atPosition;
			if (item.End > _duration)
			{
				_duration = item.End;
			}
		}

		internal void DoInsertCallback(float atPosition, TweenCallback callback)
		{
			Item item = new Item();
			item.Start = atPosition;
			item.End = atPosition;
			item.Callback = callback;
			_items.Add(item);
			_lastInsertTime = atPosition;
			if (atPosition > _duration)
			{
				_duration = atPosition;
			}
		}

		internal void DoAppendInterval(float interval)
		{
			_lastInsertTime = _duration;
			_duration += interval;
		}

		internal float LastInsertTime { get { return _lastInsertTime; } }

		#endregion

		#region Playing

		internal override void Startup()
		{
		}

		internal override void RenderLoop(float from, float to, int loopIndex, bool jumped, bool silent)
		{
			if (_loopType == LoopType.Yoyo && loopIndex % 2 == 1)
			{
				from = _duration - from;
				to = _duration - to;
			}
			else if (jumped && loopIndex > 0)
			{
				// A Restart loop first puts the nested tweens back at their start, last item first.
				for (int i = _items.Count - 1; i >= 0; i--)
				{
					Tweener tween = _items[i].Tween;
					if (tween != null && tween._started && !tween.TargetDestroyed())
					{
						tween.RenderAtTime(0f);
					}
				}
			}
			MoveHead(from, to, jumped, silent);
		}

		/// <summary> Moves the playhead, stopping at every item boundary on the way. </summary>
		void MoveHead(float from, float to, bool inclusive, bool silent)
		{
			bool forward = to >= from;
			List<float> stops = new List<float>();
			for (int i = 0; i < _items.Count; i++)
			{
				AddStop(stops, _items[i].Start, from, to);
				AddStop(stops, _items[i].End, from, to);
			}
			stops.Sort();
			if (!forward)
			{
				stops.Reverse();
			}
			stops.Add(to);

			float x = from;
			for (int i = 0; i < stops.Count; i++)
			{
				RenderSpan(x, stops[i], inclusive, silent);
				if (!_alive)
				{
					return;
				}
				inclusive = false;
				x = stops[i];
			}
		}

		static void AddStop(List<float> stops, float time, float from, float to)
		{
			bool inside = from < to ? time > from && time < to : time < from && time > to;
			if (inside && !stops.Contains(time))
			{
				stops.Add(time);
			}
		}

		/// <summary>
		/// Renders the items the head passes between x and y, in the order they were added; with
		/// inclusive, items exactly at x count as passed too (a fresh start).
		/// </summary>
		void RenderSpan(float x, float y, bool inclusive, bool silent)
		{
			bool forward = y >= x;
			int count = _items.Count;
			for (int i = 0; i < count; i++)
			{
				Item item = _items[i];
				if (item.Callback != null)
				{
					float at = item.Start;
					bool passed = forward
						? (at > x || (inclusive && at == x)) && at <= y
						: (at < x || (inclusive && at == x)) && at >= y;
					if (passed && !silent)
					{
						Fire(item.Callback);
						if (!_alive)
						{
							return;
						}
					}
					continue;
				}

				if (forward)
				{
					if (item.Start > y || item.End < x || (item.End == x && !inclusive))
					{
						continue;
					}
				}
				else if (item.End < y || item.Start > x || (item.Start == x && !inclusive))
				{
					continue;
				}

				Tweener tween = item.Tween;
				// A nested tween on a destroyed object is skipped; the rest of the sequence plays on.
				if (tween.TargetDestroyed())
				{
					continue;
				}
				tween.EnsureStarted(silent);
				if (!_alive)
				{
					return;
				}
				float time = y - item.Start;
				tween.RenderAtTime(time < 0f ? 0f : (time > item.End - item.Start ? item.End - item.Start : time));
				if (forward && y >= item.End && !silent)
				{
					Fire(tween._onComplete);
					if (!_alive)
					{
						return;
					}
				}
			}
		}

		#endregion
	}
}

// Stand-in for the DOTween tweening plug-in (DG.Tweening): tweens and sequences that run on the
// engine's frames in scaled time (Time.deltaTime, so they stand still while Time.timeScale is 0),
// advanced by a runner on a kept GameObject. A tween takes its start value when it starts; a
// sequence plays appended items one after another and joined ones alongside the previous item;
// OnComplete runs at the end; Kill stops. A tween (or a sequence holding one) whose target was
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease
	{
		Linear,
		OutQuad,
		OutBounce
	}

	public abstract class Tween
	{
		internal float delay;
		internal float duration;
		internal Ease ease;
		internal TweenCallback onComplete;
		internal float elapsed;
		internal bool nested;
		internal bool completed;
		internal bool killed;

		internal float FullDuration {
			get { return delay + duration; }
		}

		internal abstract bool TargetsAlive();

		/// <summary>
		/// Moves the tween to a time on its own timeline (delay included).
		/// </summary>
		internal abstract void Goto(float time);

		// The eased part (0..1) of the way done at a time on the tween's own timeline.
		internal float Progress(float time)
		{
			float p = duration > 0f ? Mathf.Min(1f, (time - delay) / duration) : 1f;
			if (p >= 1f) {
				return 1f;
			}
			switch (ease) {
			case Ease.OutQuad:
				return -p * (p - 2f);
			case Ease.OutBounce:
				if (p < 1f / 2.75f) {
					return 7.5625f * p * p;
				}
				if (p < 2f / 2.75f) {
					p -= 1.5f / 2.75f;
					return 7.5625f * p * p + 0.75f;
				}
				if (p < 2.5f / 2.75f) {
					p -= 2.25f / 2.75f;
					return 7.5625f * p * p + 0.9375f;
				}
				p -= 2.625f / 2.75f;
				return 7.5625f * p * p + 0.984375f;
			default:
				return p;
			}
		}

		internal void Complete()
		{
			completed = true;
			if (onComplete != null) {
				onComplete();
			}
		}
	}

	public class Tweener : Tween
	{
		private readonly UnityEngine.Object target;
		// Called when the tween starts: reads the start value and gives back the setter for an
		// eased progress 0..1.
		private readonly Func<Action<float>> startup;
		private Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup)
		{
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			ease = Ease.OutQuad;
			DOTween.Add(this);
		}

		internal override bool TargetsAlive()
		{
			return target != null;
		}

		internal override void Goto(float time)
		{
			if (completed || killed || time < delay) {
				return;
			}
			if (apply == null) {
				apply = startup();
			}
			float progress = Progress(time);
			apply(progress);
			if (progress >= 1f) {
				Complete();
			}
		}
	}

	public class Sequence : Tween
	{
		private class Item
		{
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool fired;
		}

		private readonly List<Item> items = new List<Item>();
		internal float lastInsert;

		internal Sequence()
		{
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		internal void Insert(float at, Tween tween)
		{
			tween.nested = true;
			items.Add(new Item { at = at, tween = tween });
			lastInsert = at;
			duration = Mathf.Max(duration, at + tween.FullDuration);
		}

		internal void InsertCallback(float at, TweenCallback callback)
		{
			items.Add(new Item { at = at, callback = callback });
			lastInsert = at;
			duration = Mathf.Max(duration, at);
		}

		internal override bool TargetsAlive()
		{
			foreach (Item item in items) {
				if (item.tween != null && !item.tween.TargetsAlive()) {
					return false;
				}
			}
			return true;
		}

		internal override void Goto(float time)
		{
			if (completed || killed || time < delay) {
				return;
			}
			float progress = Progress(time);
			bool atEnd = progress >= 1f;
			float at = progress * duration;
			foreach (Item item in items.ToArray()) {
				if (killed) {
					return;
				}
				if (!atEnd && at < item.at) {
					continue;
				}
				if (item.tween != null) {
					item.tween.Goto(atEnd ? float.PositiveInfinity : at - item.at);
				} else if (!item.fired) {
					item.fired = true;
					item.callback();
				}
			}
			if (atEnd && !killed) {
				Complete();
			}
		}
	}

	public static class DOTween
	{
		private static readonly List<Tween> tweens = new List<Tween>();
		private static DOTweenRunner runner;

		static DOTween()
		{
			Engine.Resetting += () => {
				tweens.Clear();
				runner = null;
			};
		}

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		internal static void Add(Tween tween)
		{
			if (runner == null) {
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<DOTweenRunner>();
			}
			tweens.Add(tween);
		}

		internal static void Update(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray()) {
				if (tween.nested || tween.killed) {
					tweens.Remove(tween);
				} else if (!tween.TargetsAlive()) {
					tween.killed = true;
					tweens.Remove(tween);
				} else {
					tween.elapsed += deltaTime;
					tween.Goto(tween.elapsed);
					if (tween.completed) {
						tweens.Remove(tween);
					}
				}
			}
		}
	}

	/// <summary>
	/// Advances every live tween once a frame.
	/// </summary>
	public class DOTweenRunner : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}

	// DOTween's shortcut extensions on engine objects.
	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, float endValue, float duration)
		{
			return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return new Tweener(target, duration, () => {
				Vector3 start = target.localScale;
				return (t) => target.localScale = start + (endValue - start) * t;
			});
		}

		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				float start = target.localPosition.x;
				return (t) => {
					Vector3 position = target.localPosition;
					position.x = start + (endValue - start) * t;
					target.localPosition = position;
				};
			});
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () => {
				Vector3 start = target.position;
				return (t) => target.position = start + (endValue - start) * t;
			});
		}

		public static Tweener DOColor(this Text target, Color endValue, float duration)
		{
			return new Tweener(target, duration, () => {
				Color start = target.color;
				return (t) => target.color = Color.Lerp(start, endValue, t);
			});
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return Fade(target, endValue, duration);
		}

		public static Tweener DOFade(this RawImage target, float endValue, float duration)
		{
			return Fade(target, endValue, duration);
		}

		static Tweener Fade(Graphic target, float endValue, float duration)
		{
			return new Tweener(target, duration, () => {
				float start = target.color.a;
				return (t) => {
					Color color = target.color;
					color.a = start + (endValue - start) * t;
					target.color = color;
				};
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		public static Sequence Append(this Sequence s, Tween t)
		{
			s.Insert(s.duration, t);
			return s;
		}

		public static Sequence Join(this Sequence s, Tween t)
		{
			s.Insert(s.lastInsert, t);
			return s;
		}

		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			s.InsertCallback(s.duration, callback);
			return s;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween; with complete, it first jumps to its end (running what is due there).
		/// </summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (complete && !t.killed) {
				t.Goto(float.PositiveInfinity);
			}
			t.killed = true;
		}
	}
}

// Stand-in for DOTween (DG.Tweening, not its code): tweens of the members the project animates,
// advanced once a frame on unscaled time by an updater object, as DOTween's own are.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
	public enum Ease { Unset, Linear, OutQuad, InCubic, OutCubic }

	public delegate void TweenCallback();

	public class Tween
	{
		internal Object target;
		internal float duration, delay, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal Func<Action<float>> begin;
		internal Action<float> apply;
		bool killed, complete;

		public void Kill() { killed = true; }
		public bool IsPlaying() { return !killed && !complete; }

		static float Eased(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
				default: return 1f - (1f - t) * (1f - t);
			}
		}

		/// <summary> Returns false once the tween has ended, been killed or lost its target. </summary>
		internal bool Advance(float dt)
		{
			if (killed || target == null) return false;
			elapsed += dt;
			if (elapsed < delay) return true;
			if (apply == null) apply = begin();
			float t = duration <= 0f ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
			apply(Eased(ease, t));
			if (t < 1f) return true;
			complete = true;
			onComplete?.Invoke();
			return false;
		}
	}

	public class Tweener : Tween { }

	public class TweenParams
	{
		internal Ease ease = Ease.OutQuad;
		internal float delay;
		public TweenParams SetEase(Ease ease) { this.ease = ease; return this; }
		public TweenParams SetDelay(float delay) { this.delay = delay; return this; }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetAs<T>(this T t, TweenParams tweenParams) where T : Tween { t.ease = tweenParams.ease; t.delay = tweenParams.delay; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return DOTweenComponent.Add(target, duration, () =>
			{
				float start = target.alpha;
				return k => target.alpha = start + (endValue - start) * k;
			});
		}

		public static Tweener DOFade(this Image target, float endValue, float duration)
		{
			return DOTweenComponent.Add(target, duration, () =>
			{
				float start = target.color.a;
				return k => { var c = target.color; c.a = start + (endValue - start) * k; target.color = c; };
			});
		}

		public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
		{
			return DOTweenComponent.Add(target, duration, () =>
			{
				var start = target.anchoredPosition3D;
				return k => target.anchoredPosition3D = Vector3.Lerp(start, endValue, k);
			});
		}
	}

	/// <summary> The updater object: kept across scenes, it advances every tween once a frame. </summary>
	class DOTweenComponent : MonoBehaviour
	{
		static DOTweenComponent instance;
		readonly List<Tween> tweens = new List<Tween>();

		// The start value is read when the tween starts, after its delay.
		internal static Tweener Add(Object target, float duration, Func<Action<float>> begin)
		{
			if (instance == null)
			{
				var go = new GameObject("[DOTween]");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<DOTweenComponent>();
			}
			var tween = new Tweener { target = target, duration = duration, begin = begin };
			instance.tweens.Add(tween);
			return tween;
		}

		void Update()
		{
			// Every tween advances on unscaled time in this stub; DOTween by default advances
			// tweens on time scaled by Time.timeScale, unless SetUpdate(true) makes them
			// independent of it.
			foreach (var tween in tweens.ToArray())
				if (!tween.Advance(Time.unscaledDeltaTime)) tweens.Remove(tween);
		}
	}
}

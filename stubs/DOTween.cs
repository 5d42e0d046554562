// Stand-in for DOTween (DG.Tweening): not DOTween. Only the calls that the scripts make;
// the tweens really run, one step each frame of the stand-in player loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutCubic }
	public enum LoopType { Restart, Yoyo }
	public enum RotateMode { Fast }

	public class Tweener
	{
		readonly UnityEngine.Object target;
		readonly Func<Vector4> get;
		readonly Action<Vector4> set;
		readonly Vector4 to;
		readonly float duration;
		Vector4 from;
		float time;
		bool started;
		int loops = 1;
		LoopType loopType;
		/// <summary>
		/// When no ease is set, the ease here is Linear; DOTween's own default ease is OutQuad.
		/// </summary>
		Ease ease;
		Action onComplete;
		internal object id;

		internal Tweener (UnityEngine.Object target, Func<Vector4> get, Action<Vector4> set, Vector4 to, float duration)
		{
			this.target = target;
			this.get = get;
			this.set = set;
			this.to = to;
			this.duration = duration;
			DOTween.tweens.Add (this);
		}

		public Tweener SetEase (Ease ease) { this.ease = ease; return this; }
		public Tweener SetId (object id) { this.id = id; return this; }
		/// <summary>
		/// DOTween treats -1 loops as endless. Here duration * loops is then negative, so the tween
		/// ends on its first step and is set to its end value.
		/// </summary>
		public Tweener SetLoops (int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public Tweener SetDelay (float delay) { time = -delay; return this; }
		public Tweener OnComplete (Action action) { onComplete = action; return this; }

		// Advances by dt and says whether the tween is over: ended, or dropped with its destroyed target.
		internal bool Step (float dt)
		{
			if (target == null)
				return true;
			time += dt;
			if (time < 0)
				return false;
			if (!started)
			{
				from = get ();
				started = true;
			}
			if (time < duration * loops)
			{
				int loop = (int) (time / duration);
				float p = time / duration - loop;
				if (loopType == LoopType.Yoyo && loop % 2 == 1)
					p = 1 - p;
				if (ease == Ease.OutCubic)
					p = 1 - (1 - p) * (1 - p) * (1 - p);
				set (from + (to - from) * p);
				return false;
			}
			set (loopType == LoopType.Yoyo && loops % 2 == 0 ? from : to);
			onComplete?.Invoke ();
			return true;
		}

		internal void Complete ()
		{
			time = duration * loops;
			Step (0);
		}
	}

	public static class DOTween
	{
		internal static readonly List<Tweener> tweens = new List<Tweener> ();

		public static void Kill (object id, bool complete = false)
		{
			foreach (Tweener t in tweens.Where (t => Equals (t.id, id)).ToArray ())
			{
				tweens.Remove (t);
				if (complete)
					t.Complete ();
			}
		}

		internal static void Update (float dt)
		{
			foreach (Tweener t in tweens.ToArray ())
				if (t.Step (dt))
					tweens.Remove (t);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove (this Transform t, Vector3 to, float duration, bool snapping = false) =>
			new Tweener (t, () => t.position, v => t.position = v, to, duration);

		public static Tweener DORotate (this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast)
		{
			Quaternion q = Quaternion.Euler (to);
			return new Tweener (t, () => new Vector4 (t.rotation.x, t.rotation.y, t.rotation.z, t.rotation.w),
				v => { v = v.normalized; t.rotation = new Quaternion (v.x, v.y, v.z, v.w); }, new Vector4 (q.x, q.y, q.z, q.w), duration);
		}

		public static Tweener DOScale (this Transform t, Vector3 to, float duration) =>
			new Tweener (t, () => t.localScale, v => t.localScale = v, to, duration);

		public static Tweener DOScaleX (this Transform t, float to, float duration) =>
			new Tweener (t, () => t.localScale, v => t.localScale.x = v.x, new Vector4 (to, 0, 0, 0), duration);

		public static Tweener DOScaleY (this Transform t, float to, float duration) =>
			new Tweener (t, () => t.localScale, v => t.localScale.y = v.y, new Vector4 (0, to, 0, 0), duration);

		public static Tweener DOValue (this Slider s, float to, float duration, bool snapping = false) =>
			new Tweener (s, () => new Vector4 (s.value, 0, 0, 0), v => s.value = v.x, new Vector4 (to, 0, 0, 0), duration);
	}
}

// Stand-in for uTools: the tween bases Tweener and Tween<T> (src/uTools/TweenScale.cs derives from them).
using UnityEngine;

namespace uTools
{
	/// <summary>While enabled, drives a factor 0 → 1 over duration after delay, then disables itself.</summary>
	public abstract class Tweener : MonoBehaviour
	{
		public float duration = 1f;
		public float delay;
		float elapsed;

		public static T Begin<T>(GameObject go, float duration) where T : Tweener
		{
			T comp = go.GetComponent<T>();
			if (comp == null) comp = go.AddComponent<T>();
			comp.elapsed = 0f;
			comp.duration = duration;
			comp.enabled = true;
			return comp;
		}

		protected void Update()
		{
			elapsed += Time.deltaTime;
			if (elapsed < delay) return;
			float factor = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
			Sample(factor, factor >= 1f);
			if (factor >= 1f) enabled = false;
		}

		public void Sample(float factor, bool isFinished) { OnUpdate(factor, isFinished); }

		protected abstract void OnUpdate(float factor, bool isFinished);
	}

	public abstract class Tween<T> : Tweener
	{
		public T from;
		public T to;

		public abstract T value { get; set; }
	}
}

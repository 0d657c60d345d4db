using UnityEngine;

namespace uTools {
	/// <summary>
	/// Tween the object's scale. Scale is applied in local coordinates.
	/// </summary>
	[AddComponentMenu("uTools/uTweenScale")]
	public class TweenScale : Tween<Vector3> {

		private Vector3 mValue;
		private Transform mTransform;

		private Transform cachedTransform {
			get {
				if (mTransform == null) {
					mTransform = transform;
				}
				return mTransform;
			}
		}

		/// <summary>
		/// Tween's current value.
		/// </summary>
		public override Vector3 value {
			get { return mValue; }
			set {
				mValue = value;

				// Every assignment, each tween step included, writes straight to localScale, so
				// the stored value and the transform always agree.
				cachedTransform.localScale = value;
			}
		}

		/// <summary>
		/// Tween the value.
		/// </summary>
		protected override void OnUpdate (float factor, bool isFinished) { value = from + factor * (to - from); }
	
		/// <summary>
		/// Start the tweening operation.
		/// </summary>
		static public TweenScale Begin (GameObject go, Vector3 from, Vector3 to, float duration = 1f, float delay = 0f) {
			TweenScale comp = Tweener.Begin<TweenScale>(go, duration);
			comp.value = from;
			comp.from = from;
			comp.to = to;
			comp.duration = duration;
			comp.delay = delay;
			// A duration of zero or less is sampled once at its end and the component is disabled,
			// so no tween runs per frame.
			if (duration <= 0f) {
				comp.Sample(1f, true);
				comp.enabled = false;
			}
			return comp;
		}
	}
}

/*
 * Fades the listed sprite renderers from _from to _to over interval seconds of real time, after an
 * optional delay. At the end it applies _to once, invokes OnFinish and disables itself. Play only
 * re-enables the component; the delay and start time are re-armed only by ResetParam. A replay
 * therefore needs ResetParam before Play, or the next Update sees the old start time and disables
 * the component again without invoking OnFinish.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using EscapeSystem;

[ExecuteInEditMode]
public class SpriteGroupTweenAlpha : MonoBehaviour {
	[SerializeField,MyRange(0f, 1f)] float _from;
	[SerializeField,MyRange(0f,1f)] float _to;
	public float interval = 1.0f;
	public float delay;
	[SerializeField] Collider2D coll;
	public UnityEvent OnFinish;

	float starttime;
	float delaytime;
	bool isdelay;
	bool isstarted;
	[SerializeField] List<SpriteRenderer> tween_groups = new List<SpriteRenderer>();
	
	public bool IsActive {
		get { return this.gameObject.activeSelf; }
		set { this.gameObject.SetActive(value); }
	}

	public bool IsColl {
		get { return coll.enabled; }
		set { coll.enabled = value; }
	}

	public bool IsPlaying {
		get { return this.enabled; }
		private set { this.enabled = value; }
	}

	public bool IsFinished {
		get;
		private set;
	}

	void Update() {
		if (delay > 0.0f) {
			if (!isdelay) {
				isdelay = true;
				// Real time ignores Time.timeScale, so the delay and the fade both advance even
				// while the time scale is zero.
				delaytime = Time.realtimeSinceStartup + delay;
			}
			float diff = Time.realtimeSinceStartup - delaytime;
			if (diff <= 0.0f) {
				return;
			}
		}
		StartTimeInit();
		float st_diff = Time.realtimeSinceStartup - starttime;
		// With _from 0, _to 1 and interval 2, a call 0.5 s after the start gives Lerp(0, 1, 0.25)
		// = 0.25. An interval of 0 or less skips the fade and goes straight to _to.
		if (st_diff < interval) {
			SpriteColorTween(st_diff);
		} else {
			// The final value and OnFinish come once per start. Setting IsPlaying to false
			// disables the component, which stops further Update calls.
			if (!IsFinished) {
				IsFinished = true;
				SetSpriteGroupColor(_to);
				OnFinish.Invoke();
			}
			IsPlaying = false;
		}
	}

	void StartTimeInit() {
		if (!isstarted) {
			IsFinished = false;
			isstarted = true;
			starttime = Time.realtimeSinceStartup;
		}
	}

	public void Play() {
		IsPlaying = true;
	}

	void SpriteColorTween(float diff) {
		float alpha = Mathf.Lerp(_from, _to, diff / interval);
		SetSpriteGroupColor(alpha);
	}

	void SetSpriteGroupColor(float alpha) {
		for (int i = 0; i < tween_groups.Count; i++) {
			tween_groups[i].SetColor(alpha);
		}
	}

	public void ResetParam() {
		isdelay = false;
		isstarted = false;
	}
}

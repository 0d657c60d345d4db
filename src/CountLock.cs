/*
 * A lock panel that records the order in which its button colliders are tapped and hands that list
 * to OnCheck subscribers. In NONE mode the check runs after every tap; in OK mode it runs only
 * when OnOK is called. Clear greys out and disables every input, and Update restores the panel
 * through Init once interval seconds have passed. Setting IsAnswer blocks taps and resets, leaving
 * the panel as it is.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Malee;
using StageExtension;

public class CountLock : MonoBehaviour {
	enum InputType {
		NONE,
		OK,
	}

	[SerializeField]
	private InputType inputtype;
	[SerializeField]
	private Collider2D okbutton;

	[Reorderable]
	[SerializeField]
	private Collider2DList buttons;

	[Reorderable]
	[SerializeField]
	private SpriteRenderList normals;
	
	private SpriteRenderer ok_render;

	private Color ok_initcolor;

	private float starttime;
	[SerializeField]
	private float interval = 1;

	private List<SpriteRenderer> renders = new List<SpriteRenderer>();

	private List<Color> initcolors = new List<Color>();

	private List<int> pushkeys = new List<int>();

	public event Action OnPushButton;

	public event PushedKeyCheck OnCheck;

	public bool IsAnswer { get; set; }

	public bool IsClear { get; private set; }

	void Awake() {
		starttime = 0;
		// renders and initcolors pair up by position; buttons without a SpriteRenderer are
		// skipped, so a position in renders can differ from that button's index.
		for(var i = 0; i < buttons.Count; i++) {
			var render = buttons[i].GetComponent<SpriteRenderer>();
			if(render != null) {
				renders.Add(render);
				initcolors.Add(render.color);
			}
		}
		if(inputtype == InputType.OK && okbutton != null ) {
			ok_render = okbutton.GetComponent<SpriteRenderer>();
			ok_initcolor = ok_render.color;
		}
	}

	/// <summary>
	/// Empties the tapped sequence and restores the colours and colliders saved in Awake.
	/// </summary>
	public void Init() {
		if(IsAnswer) {
			return;
		}
		pushkeys.Clear();
		starttime = 0;
		IsClear = false;
		for(var i = 0; i < renders.Count && i < initcolors.Count; i++) {
			renders[i].color = initcolors[i];
		}
		for(var i = 0; i < buttons.Count; i++) {
			buttons[i].enabled = true;
		}

		if(ok_render != null) {
			ok_render.color = ok_initcolor;
		}
		if(okbutton != null) {
			okbutton.enabled = true;
		}
	}

	public void Clear() {
		// This timestamp starts the countdown that Update compares against interval.
		starttime = Time.timeSinceLevelLoad;
		IsClear = true;
		pushkeys.Clear();
		for(var i = 0; i < renders.Count; i++) {
			renders[i].color = Color.gray;
		}
		for(var i = 0; i < buttons.Count; i++) {
			buttons[i].enabled = false;
		}

		if(ok_render != null) {
			ok_render.color = Color.gray;
		}
		if(okbutton != null) {
			okbutton.enabled = false;
		}
	}

	/// <summary>
	/// Disabling the tapped collider means each index can appear in pushkeys at most once per
	/// round.
	/// </summary>
	public void OnButtonTap(int index) {
		if(IsAnswer || IsClear) {
			return;
		}
		buttons[index].enabled = false;
		AudioController.Play("lock_btn");
		pushkeys.Add(index);
		if(OnPushButton != null) {
			OnPushButton();
		}
		if(OnCheck != null && inputtype == InputType.NONE) {
			OnCheck(pushkeys);
		}
	}

	public void OnOK() {
		if(OnPushButton != null) {
			OnPushButton();
		}
		AudioController.Play("lock_btn");
		if(OnCheck != null && inputtype == InputType.OK) {
			OnCheck(pushkeys);
		}
	}

	void Update () {
		if(IsClear && !IsAnswer) {
			var playtime = Time.timeSinceLevelLoad - starttime;
			for(var i = 0; i < buttons.Count; i++) {
				buttons[i].enabled = false;
			}
			// With interval 1 and Clear at 10 s, the first frame at 11 s or later calls Init.
			if(playtime >= interval) {
				Init();
			}
		}
	}
}

/*
 * Represents one stage button. Setting IsRelease tints it white or pre_color and turns its
 * animator on or off, IsClear shows or hides the clear mark, and OnLevel raises OnLevelClick with
 * the button itself.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIStageLevelUGUI : MonoBehaviour
{
	[SerializeField] uGUIChildColor button;
	[SerializeField] Image clear;
	[SerializeField] Animator anima;
	[SerializeField] Color pre_color = Color.white;

	bool isrelease;

	public int Index { get; set; }
	public event Action<UIStageLevelUGUI> OnLevelClick;

	public bool IsRelease { get { return isrelease;}
		set { isrelease = value;
			Color c = isrelease ? Color.white : pre_color;
			button.SetColor (c);
			if (anima != null)
				anima.enabled = isrelease;
		}
	}
	public bool IsClear {
		get { return clear.enabled;}
		set { clear.enabled = value;}}

	public void OnLevel()
	{
		if (OnLevelClick != null)
			OnLevelClick (this);
	}
}

using System.Collections.Generic;
using UnityEngine;
using Malee;
using StageExtension;

/// <summary>
/// Each part's sprite takes the colours in turn; the values are the colour indices.
/// </summary>
public class SpriteColorLock : LockBase {
	[Reorderable]
	[SerializeField]
	private SpriteRenderList renders;
	[SerializeField]
	private List<Color> colors = new List<Color>();

	public event PushedKeyCheck OnCheck;

	protected override int PartCount { get { return renders.Count; } }

	protected override int ValueCount(int index) { return colors.Count; }

	protected override void Show(int index, int value) {
		renders[index].color = colors[value];
	}

	protected override void Check() {
		if (OnCheck != null) {
			OnCheck(values);
		}
	}
}

using System.Collections.Generic;
using UnityEngine;
using Malee;
using StageExtension;

/// <summary>
/// Each part's sprite takes the symbols in turn; the values are the symbol indices.
/// </summary>
public class SpriteLock : LockBase {
	[Reorderable]
	[SerializeField]
	private SpriteRenderList renders;
	[SerializeField]
	private List<Sprite> sprites = new List<Sprite>();

	public event PushedKeyCheck OnCheck;

	protected override int PartCount { get { return renders.Count; } }

	protected override int ValueCount(int index) { return sprites.Count; }

	protected override void Show(int index, int value) {
		renders[index].sprite = sprites[value];
	}

	protected override void Check() {
		if (OnCheck != null) {
			OnCheck(values);
		}
	}
}

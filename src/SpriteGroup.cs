/*
 * Every LateUpdate, applies either the serialized color or the serialized alpha to every non-null
 * listed sprite renderer, chosen by animatype. It then invokes the matching event, but only when
 * that event has listeners wired in the inspector. Because of ExecuteInEditMode this also runs in
 * the editor, so edits to color or alpha show at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[ExecuteInEditMode]
public class SpriteGroup : MonoBehaviour {

	public enum Type
	{
		Color,
		Alpha,
	}
	[SerializeField] Type animatype;
	[SerializeField] StageExtension.ChangeAlpha OnChangeAlpha;
	[SerializeField] StageExtension.ChangeColor OnChangeColor;
	[SerializeField] Color color = Color.white;
	[SerializeField] float alpha = 1f;
	[SerializeField] List<SpriteRenderer>groups = new List<SpriteRenderer>();
	
	void LateUpdate() {
		if (animatype == Type.Alpha) {
			SetSpriteGroupAlpha(alpha);
			// GetPersistentEventCount counts only listeners saved in the inspector, so listeners
			// added only through AddListener never cause this invoke.
			if (OnChangeAlpha != null && OnChangeAlpha.GetPersistentEventCount() > 0) {
				OnChangeAlpha.Invoke(alpha);
			}
		} else if (animatype == Type.Color) {
			SetSpriteGroupColor(color);
			if (OnChangeColor != null && OnChangeColor.GetPersistentEventCount() > 0) {
				OnChangeColor.Invoke(color);
			}
		}
	}

	void SetSpriteGroupColor(Color value) {
		for (int i = 0; i < groups.Count; i++) {
			if (groups[i] != null) {
				groups[i].color = value;
			}
		}
	}

	void SetSpriteGroupAlpha(float value) {
		for (int i = 0; i < groups.Count; i++) {
			if (groups[i] != null) {
				groups[i].SetColor(value);
			}
		}
	}
}
